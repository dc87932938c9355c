/*
 * Tracks distance, time played and money for the current truck and for the player overall, in two
 * static Statistics objects. Every truck Add method also adds the same amount to the overall
 * totals. Saves and achievement checks are throttled by checkpoint fields: time saves after
 * passing the last checkpoint by more than 60, and distance after more than one mile. Distance is
 * stored in one internal unit and converted through UnitsOfMeasure whenever it is read or compared
 * in miles.
 */
using UnityEngine;

public class StatisticsManager : MonoBehaviour
{
    private static Statistics overallStatistics = new Statistics();
    private static Statistics truckStatistics = new Statistics();

    /// <summary>
    /// Checkpoints where the last distance achievement check happened (for the truck, also the last
    /// save); only SetTruckStatistics resets the truck checkpoint.
    /// </summary>
    private static float previousOverallDistance = 0;
    private static float previousTruckDistance = 0;

    /// <summary>
    /// Truck time at the last time-based save.
    /// </summary>
    private static float previousTimePlayed = 0;

    public static Statistics GetTruckStatistics()
    {
        return truckStatistics;
    }

    public static float GetTruckTimePlayed()
    {
        return truckStatistics.timePlayed;
    }

    public static void AddToTruckTimePlayed(float amount)
    {
        truckStatistics.timePlayed += amount;
        AddToOverallTimePlayed(amount);

        // Right after SetTruckStatistics the checkpoint is 0, so a loaded total of 500 saves on
        // the first add (440 > 0). The next save then waits until the total passes roughly 560.
        if (truckStatistics.timePlayed - 60 > previousTimePlayed)
        {
            previousTimePlayed = truckStatistics.timePlayed;
            // Saves under the name of TruckMainSlave.Instance, while the money methods use the
            // selected truck's name from TruckMainMaster.
            SaveManager.SaveStatistics(TruckMainSlave.Instance.name);
        }
    }

    public static float GetTruckMoneySpent()
    {
        return truckStatistics.moneySpent;
    }

    public static void AddToTruckMoneySpent(float amount)
    {
        // The amount is truncated toward zero, so 12.9 adds 12. Money changes save immediately,
        // with no threshold.
        truckStatistics.moneySpent += (int) amount;
        AddToOverallMoneySpent(amount);
        SaveManager.SaveStatistics(TruckMainMaster.Instance.selectedTruck.name);
    }

    public static float GetTruckMoneyEarned()
    {
        return truckStatistics.moneyEarned;
    }

    public static void AddToTruckMoneyEarned(float amount)
    {
        truckStatistics.moneyEarned += (int) amount;
        AddToOverallMoneyEarned(amount);
        SaveManager.SaveStatistics(TruckMainMaster.Instance.selectedTruck.name);
    }

    public static float GetTruckDistanceTraveled()
    {
        float distance = truckStatistics.distanceTraveled;
        
        // When the setting is neither Imperial nor Metric, the stored value is returned
        // unconverted.
        if(LevelManager.Instance.settings.systemOfUnits == UnitsOfMeasure.SystemOfUnits.Imperial)
            distance = UnitsOfMeasure.GetDistance(truckStatistics.distanceTraveled, UnitsOfMeasure.Distance.Miles);
        else if (LevelManager.Instance.settings.systemOfUnits == UnitsOfMeasure.SystemOfUnits.Metric)
            distance = UnitsOfMeasure.GetDistance(truckStatistics.distanceTraveled, UnitsOfMeasure.Distance.Kilometers);

        return distance;
    }

    public static void AddToTruckDistanceTraveled(float amount)
    {
        truckStatistics.distanceTraveled += amount;
        AddToOverallDistanceTraveled(amount);

        // Compares in miles: with the checkpoint at 3.2 miles, the check fires once the total
        // passes 4.2 miles, and the checkpoint then moves to the current total.
        if (UnitsOfMeasure.GetDistance(truckStatistics.distanceTraveled, UnitsOfMeasure.Distance.Miles) - 1 > UnitsOfMeasure.GetDistance(previousTruckDistance, UnitsOfMeasure.Distance.Miles))
        {
            previousTruckDistance = truckStatistics.distanceTraveled;
            AchievementManager.Instance.CheckTruckDistance(UnitsOfMeasure.GetDistance(truckStatistics.distanceTraveled, UnitsOfMeasure.Distance.Miles));
            SaveManager.SaveStatistics(TruckMainSlave.Instance.name);
        }
    }

    /// <summary>
    /// Replaces the truck object and resets both truck checkpoints, so the first add after loading
    /// a truck with progress saves and checks achievements at once. The overall distance checkpoint
    /// is not reset here.
    /// </summary>
    public static void SetTruckStatistics(Statistics stats)
    {
        truckStatistics = stats;
        previousTruckDistance = 0;
        previousTimePlayed = 0;
    }

    public static Statistics GetOverallStatistics()
    {
        return overallStatistics;
    }

    public static float GetOverallTimePlayed()
    {
        return overallStatistics.timePlayed;
    }

    private static void AddToOverallTimePlayed(float amount)
    {
        overallStatistics.timePlayed += amount;
    }

    public static float GetOverallMoneySpent()
    {
        return overallStatistics.moneySpent;
    }

    private static void AddToOverallMoneySpent(float amount)
    {
        overallStatistics.moneySpent += (int) amount;
    }

    public static float GetOverallMoneyEarned()
    {
        return overallStatistics.moneyEarned;
    }

    private static void AddToOverallMoneyEarned(float amount)
    {
        // Unlike the truck path, every earning checks money achievements against the overall
        // total.
        overallStatistics.moneyEarned += (int) amount;
        AchievementManager.Instance.CheckMoneyEarned(overallStatistics.moneyEarned);
    }

    public static float GetOverallDistanceTraveled()
    {
        float distance = overallStatistics.distanceTraveled;

        if (LevelManager.Instance.settings.systemOfUnits == UnitsOfMeasure.SystemOfUnits.Imperial)
            distance = UnitsOfMeasure.GetDistance(overallStatistics.distanceTraveled, UnitsOfMeasure.Distance.Miles);
        else if (LevelManager.Instance.settings.systemOfUnits == UnitsOfMeasure.SystemOfUnits.Metric)
            distance = UnitsOfMeasure.GetDistance(overallStatistics.distanceTraveled, UnitsOfMeasure.Distance.Kilometers);
     

        return distance;
    }

    private static void AddToOverallDistanceTraveled(float amount)
    {
        overallStatistics.distanceTraveled += amount;

        if (UnitsOfMeasure.GetDistance(overallStatistics.distanceTraveled, UnitsOfMeasure.Distance.Miles) - 1 > UnitsOfMeasure.GetDistance(previousOverallDistance, UnitsOfMeasure.Distance.Miles))
        {
            previousOverallDistance = overallStatistics.distanceTraveled;
            AchievementManager.Instance.CheckOverallDistance(UnitsOfMeasure.GetDistance(overallStatistics.distanceTraveled, UnitsOfMeasure.Distance.Miles));
        }
    }

    /// <summary>
    /// Replaces the overall object; previousOverallDistance keeps its value.
    /// </summary>
    public static void SetOverallStatistics(Statistics stats)
    {
        overallStatistics = stats;
    }
}

/// <summary>
/// Plain holder for one set of totals, with money kept as whole numbers.
/// </summary>
public class Statistics
{
    public float distanceTraveled;
    public float timePlayed;
    public int moneySpent;
    public int moneyEarned;

    public Statistics()
    {
        
    }

    /// <summary>
    /// Money arguments are truncated to int, as in the Add methods.
    /// </summary>
    public Statistics(float distanceTraveled, float timePlayed, float moneySpent, float moneyEarned)
    {
        this.distanceTraveled = distanceTraveled;
        this.timePlayed = timePlayed;
        this.moneySpent = (int)moneySpent;
        this.moneyEarned = (int)moneyEarned;
    }

    public string GetString()
    {
        // Invariant culture keeps '.' decimals so the four comma-separated values stay separable,
        // e.g. "12.5,300,40,100".
        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", distanceTraveled, timePlayed, moneySpent, moneyEarned);
    }
}

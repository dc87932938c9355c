/*
 * Fills a statistics table whose rows are child objects: a second after the panel is enabled, it
 * saves the selected truck's statistics, rebuilds one entry per row, and each entry loads and
 * shows its own figures. The row named Overall shows combined figures, Headers is skipped, and any
 * other child is read as a truck whose object name is the key its statistics are loaded by.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StatisticsPanel : MonoBehaviour
{
    public StatsEntry overall;
    public List<StatsEntry> trucks = new List<StatsEntry>();

    void Start()
    {
    }

    void OnEnable()
    {
        StartCoroutine(DelayOnEnable());
    }

    IEnumerator DelayOnEnable()
    {
        yield return new WaitForSeconds(1);

        Init();
    }

    public void Init()
    {
        // The current truck's figures are saved first, before the rows load their values from
        // storage.
        SaveManager.SaveStatistics(TruckMainMaster.Instance.selectedTruck.name);

        trucks.Clear();

        foreach (Transform child in transform)
        {
            if (child.name.Equals("Headers"))
                continue;
            if (child.name.Equals("Overall"))
            {
                overall = new StatsEntry(child, false);
                continue;
            }

            trucks.Add(new StatsEntry(child));
        }

        // Each truck row loaded its own statistics while being built, so the selected truck's are
        // loaded again last.
        SaveManager.LoadTruckStatistics(TruckMainMaster.Instance.selectedTruck.name);

    }

    public class StatsEntry
    {
        public Transform trans;
        public UILabel milesLabel;
        public UILabel moneySpentLabel;
        public UILabel timePlayedLabel;

        public StatsEntry(Transform trans, bool isTruck = true)
        {
            this.trans = trans;

            // Labels are matched by exact child name; children with any other name are ignored.
            foreach (Transform child in trans)
            {
                switch (child.name)
                {
                    case "Miles":
                        milesLabel = child.GetComponent<UILabel>();
                        break;
                    case "MoneySpent":
                        moneySpentLabel = child.GetComponent<UILabel>();
                        break;
                    case "TimePlayed":
                        timePlayedLabel = child.GetComponent<UILabel>();
                        break;
                }
            }

            SetLabels(isTruck);
        }

        public void SetLabels(bool isTruck = true)
        {
            if (isTruck)
            {
                SaveManager.LoadTruckStatistics(trans.name);

                milesLabel.text = StatisticsManager.GetTruckDistanceTraveled().ToString("f1");
                // N00 gives whole numbers with group separators, so 12345.6 shows as 12,346 in an
                // English culture, while f1 keeps one decimal, so 3.27 hours shows as 3.3hrs.
                moneySpentLabel.text = string.Format("{0:N00}", StatisticsManager.GetTruckMoneySpent());
                timePlayedLabel.text = UnitsOfMeasure.GetTime(StatisticsManager.GetTruckTimePlayed(), UnitsOfMeasure.TimeIncrement.Hours).ToString("f1") + "hrs";
            }
            else
            {
                SaveManager.LoadOverallStatistics();
                milesLabel.text = StatisticsManager.GetOverallDistanceTraveled().ToString("f1");
                moneySpentLabel.text = string.Format("{0:N00}", StatisticsManager.GetOverallMoneySpent());
                timePlayedLabel.text = UnitsOfMeasure.GetTime(StatisticsManager.GetOverallTimePlayed(), UnitsOfMeasure.TimeIncrement.Hours).ToString("f1") + "hrs";
            }
        }
    }
}

// The start: builds the garage scene, lets the game load the saved truck, taps the power-up button
// once as a player would, and prints what the game's classes computed.
using System;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		var scene = new GarageScene();
		scene.Run();
		scene.powertrainGUI.powerUp.SendMessage("OnClick");
		scene.Run(1);
		Console.WriteLine("Truck:       " + scene.master.currentTruckName);
		Console.WriteLine("Max power:   " + scene.drivetrain.maxPower);
		Console.WriteLine("Power level: " + scene.powertrainGUI.powerLabel.text);
		Console.WriteLine("Cart total:  " + scene.cart.totalCost.text);
		Console.WriteLine("Money:       " + scene.cart.currentMoney.text);
		foreach (Exception e in Engine.Exceptions) Console.Error.WriteLine(e);
		return Engine.Exceptions.Count == 0 ? 0 : 1;
	}
}

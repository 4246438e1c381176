// The example does the engine's part: it builds the scene the engine would load, runs the frame loop
// at 60 steps a second and prints what the game shows. `dotnet run --project example` runs the game
// scene; `dotnet run --project example -- roads` runs the road-generator scene.
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "roads") RoadScene.Run();
		else GameScene.Run();
	}
}

using UnityEngine;

// The start: builds what the Unity scene holds and plays it on commands typed one a line.
public static class Example {

	public static void Scene() {
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<saveMesh>();
		camera.AddComponent<MainMenu>();
	}

	static void Main() {
		Player.Run(Scene);
	}
}

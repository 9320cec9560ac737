/*
 * Drives the menu scene through Player with typed commands and checks both the screens it prints
 * and the files written under a fresh temporary folder. xUnit makes a new instance for each test,
 * so the constructor gives every test its own folder and a newly loaded scene, and Dispose deletes
 * the folder afterwards. Play feeds its commands one at a time through Player.Frame and returns
 * only the last screen.
 */
using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// One class, so that the engine stand-in's static scene is never shared between threads.
public class MainMenuTests : IDisposable {

	/// <summary>
	/// Ends in a slash because SaveLoad joins "save/" and "export/" straight onto targetFolder.
	/// </summary>
	string folder = Directory.CreateTempSubdirectory().FullName + "/";

	public MainMenuTests() {
		SaveLoad.targetFolder = folder;
		Player.Load(Example.Scene);
		// One empty frame runs every Start and OnGUI, filling the rows that hover and click look
		// up.
		Player.Frame("");
	}

	public void Dispose() {
		Directory.Delete(folder, true);
	}

	static string Play(params string[] commands) {
		string screen = "";
		foreach (string command in commands) {
			screen = Player.Frame(command);
		}
		return screen;
	}

	[Fact]
	public void NamingSavesAndRefusesADuplicate() {
		Assert.Contains("Working on Bob", Play("type Bob", "click Save"));
		Assert.True(File.Exists(folder + "save/Bob.gd"));
		// The scene is reloaded but the file stays, so naming it Bob again must be refused as a
		// duplicate.
		Player.Load(Example.Scene);
		Assert.Contains("_error duplicate_", Play("", "type Bob", "click Save"));
		Assert.Contains("_error duplicate_", Play("click Save"));
		Assert.Single(Directory.GetFiles(folder + "save"));
	}

	[Fact]
	public void TimersAndF10Save() {
		Play("type Bob", "click Save", "cube 1 2 3");
		Assert.Matches(new Regex(@"Autosave on \d\d:\d\d:\d\d"), Play("wait 60"));
		Assert.False(File.Exists(folder + "save/Bob -Autosave.bak"));
		Play("wait 10");
		Assert.True(File.Exists(folder + "save/Bob -Autosave.bak"));
		SaveLoad.Load();
		// Load reads only .gd files, so the .bak is not counted; the cube added after the first
		// save shows that Bob.gd was written again.
		Assert.Equal(new Vector3(1, 2, 3), SaveLoad.savedGames.Single().cubes.Single());
		Assert.Contains("[Auto Saved]", Play("key F10"));
	}

	[Fact]
	public void LoadRebuildsTheSavedCubesAlone() {
		Play("type Bob", "click Save", "cube 1 2 3", "key F10", "key Escape", "click New Game", "cube 5 5 5");
		Assert.Contains("[Bob]", Play("click Load"));
		Assert.Contains("[Select Save File]", Play("hover Bob"));
		Assert.Contains("Working on Bob", Play("click Bob"));
		Assert.Equal(new[] { new Vector3(1, 2, 3) }, GameObject.FindGameObjectsWithTag("Cubes").Select(c => c.transform.position));
	}

	[Fact]
	public void ExportWritesEveryCubeUpToTheLimit() {
		Play("type Bob", "click Save", "cube 1 2 3", "cube 0 0 0", "key Escape");
		Assert.Contains("[Exported to straightcubes in Documents]", Play("click Export To Obj"));
		string[] obj = File.ReadAllLines(folder + "export/Bob.obj");
		// Two cubes of 8 corners give 16 vertices; the corner (0.5, 0.5, 0.5) of the cube at (1,
		// 2, 3) becomes 1.5 2.5 3.5.
		Assert.Equal(16, obj.Count(l => l.StartsWith("v ")));
		Assert.Contains("v 1.5 2.5 3.5", obj);
		int[] faces = obj.Where(l => l.StartsWith("f ")).SelectMany(l => l.Split(' ').Skip(1)).Select(int.Parse).ToArray();
		// Faces are 1-based and the second cube's faces are shifted by 8, so the indices span 1 to
		// 16.
		Assert.Equal((1, 16), (faces.Min(), faces.Max()));
		// The 2 cubes plus 98 more make exactly 100, the most an export accepts.
		for (int i = 2; i < 100; i++) {
			Player.Frame("cube 0 0 " + i);
		}
		Assert.Contains("Exported", Play("click Ok", "key Escape", "click Export To Obj"));
		File.Delete(folder + "export/Bob.obj");
		// The 101st cube crosses the limit, so saveMesh refuses and writes no file.
		Assert.Contains("[100 cubes max on Limited version. Please upgrade]", Play("click Ok", "cube 0 0 100", "key Escape", "click Export To Obj"));
		Assert.False(File.Exists(folder + "export/Bob.obj"));
	}

	[Fact]
	public void ImportAddsTheObjAndALoadAddsItAgain() {
		Assert.Contains("(Cancel)", Play("key Escape", "click Import Obj"));
		// Import drops the texture part after each slash, so the face 1/1 2/2 3/3 becomes
		// triangles 0, 1, 2.
		File.WriteAllText(folder + "export/tri.obj", "v 0 0 0\nv 1 0 0\nv 0 1 0\nf 1/1 2/2 3/3\n");
		Assert.Contains("[tri.obj]", Play("click Cancel", "click Import Obj"));
		Assert.Contains("Working on tri.obj", Play("click tri.obj"));
		Mesh mesh = GameObject.FindGameObjectsWithTag("Import").Single().GetComponent<MeshFilter>().mesh;
		Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0) }, mesh.vertices);
		Assert.Equal(new[] { 0, 1, 2 }, mesh.triangles);
		Assert.Contains("Working on tri.obj", Play("key F10", "key Escape", "click New Game", "click Load", "click tri.obj"));
		Assert.Single(GameObject.FindGameObjectsWithTag("Import"));
	}
}

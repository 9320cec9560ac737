using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

public static class SaveLoad {

	public static List<Game> savedGames = new List<Game>();
	public static string targetFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create) + "/straightcubes/";
	static XmlSerializer serializer = new XmlSerializer(typeof(Game));

	// Records the scene's cubes into Game.current and writes it to save/; an empty name writes nothing.
	public static void Save(string fileName) {
		Game.current.cubes = GameObject.FindGameObjectsWithTag("Cubes").Select(c => c.transform.position).ToList();
		if (fileName == string.Empty) {
			return;
		}
		Directory.CreateDirectory(targetFolder + "save/");
		using (FileStream file = File.Create(targetFolder + "save/" + fileName)) {
			serializer.Serialize(file, Game.current);
		}
	}

	// Lists the .gd saves; the .bak copies are left out.
	public static void Load() {
		Directory.CreateDirectory(targetFolder + "save/");
		savedGames = new List<Game>();
		foreach (string path in Directory.GetFiles(targetFolder + "save/", "*.gd")) {
			using (FileStream file = File.OpenRead(path)) {
				savedGames.Add((Game)serializer.Deserialize(file));
			}
		}
	}

	// Rebuilds the scene from Game.current once the menu has cleared it.
	public static void AfterLoad() {
		foreach (Vector3 position in Game.current.cubes) {
			GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
			cube.tag = "Cubes";
			cube.transform.position = position;
		}
		if (Game.current.import != string.Empty) {
			Import(Game.current.import);
		}
	}

	public static void ImportLoad() {
		Game.current.import = GameObject.Find("Main Camera").GetComponent<MainMenu>().import;
		Import(Game.current.import);
	}

	// Adds the .obj's vertices and triangles to the scene as one object tagged "Import".
	static void Import(string path) {
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		foreach (string line in File.ReadAllLines(path)) {
			string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length >= 4 && parts[0] == "v") {
				vertices.Add(new Vector3(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture), float.Parse(parts[3], CultureInfo.InvariantCulture)));
			} else if (parts.Length >= 4 && parts[0] == "f") {
				// A face index is 1-based and may be followed by /texture/normal indices.
				for (int i = 1; i < 4; i++) {
					triangles.Add(int.Parse(parts[i].Split('/')[0]) - 1);
				}
			}
		}
		GameObject imported = new GameObject(Path.GetFileName(path));
		imported.tag = "Import";
		imported.AddComponent<MeshFilter>().mesh = new Mesh { vertices = vertices.ToArray(), triangles = triangles.ToArray() };
	}
}

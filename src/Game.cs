using UnityEngine;
using System.Collections.Generic;

// The sculpture being worked on; SaveLoad writes and reads it with XmlSerializer.
public class Game {

	public static Game current;
	public Character knight = new Character();
	public List<Vector3> cubes = new List<Vector3>();
	// The .obj the sculpture was imported from, empty when none.
	public string import = string.Empty;
}

public class Character {

	public string name = string.Empty;
}

using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Text;

public class saveMesh : MonoBehaviour {

	// xd is the menu's export request. t is the result the menu shows: 1 exported, 2 refused by
	// the limited version, 0 nothing.
	public int t;
	public int xd;

	void Update() {
		if (xd == 1) {
			xd = 0;
			GameObject[] cubes = GameObject.FindGameObjectsWithTag("Cubes");
			// The limited version exports at most 100 cubes.
			if (cubes.Length > 100) {
				t = 2;
				return;
			}
			StringBuilder obj = new StringBuilder();
			int offset = 0;
			foreach (GameObject go in cubes.Concat(GameObject.FindGameObjectsWithTag("Import"))) {
				Mesh mesh = go.GetComponent<MeshFilter>().mesh;
				foreach (Vector3 v in mesh.vertices) {
					Vector3 p = v + go.transform.position;
					obj.AppendLine(FormattableString.Invariant($"v {p.x} {p.y} {p.z}"));
				}
				// Faces are 1-based and count on from the vertices of the objects before.
				for (int i = 0; i < mesh.triangles.Length; i += 3) {
					obj.AppendLine("f " + (mesh.triangles[i] + offset + 1) + " " + (mesh.triangles[i + 1] + offset + 1) + " " + (mesh.triangles[i + 2] + offset + 1));
				}
				offset += mesh.vertices.Length;
			}
			Directory.CreateDirectory(SaveLoad.targetFolder + "export/");
			File.WriteAllText(SaveLoad.targetFolder + "export/" + Game.current.knight.name + ".obj", obj.ToString());
			t = 1;
		}
	}
}

/*
 * Draws the game's menus with Unity's immediate-mode GUI and calls SaveLoad to save, load and
 * import .obj files from them. Start creates a fresh Game and schedules two repeating saves. OnGUI
 * then rebuilds one screen on every GUI pass, chosen by currentMenu, which buttons and keys change
 * for the next pass. All screens share Game.current and the SaveLoad helpers. A notice driven by
 * the camera's saveMesh component is drawn above whichever screen is active.
 */
using UnityEngine;
using System;
using System.IO;
using System.Linq;

public class MainMenu : MonoBehaviour {
	
	/// <summary>
	/// Each value names one screen of OnGUI; Toggle is the in-game overlay, with status labels and
	/// no buttons.
	/// </summary>
	public enum Menu {
		MainMenu, 
		NewGame,
		Toggle,
		Import,
		Auto,
		Continue
	}
	
	public int receiver;
	/// <summary>
	/// Full path of the .obj picked on the Import screen, assigned just before SaveLoad.ImportLoad
	/// is called.
	/// </summary>
	public String import = string.Empty;
	public Menu currentMenu = Menu.MainMenu;
	private bool autosaveOn = true;
	string sculptureName = "new";
	/// <summary>
	/// Shared by the Continue and Import lists, so a scroll offset left on one carries over to the
	/// other.
	/// </summary>
	public Vector2 scrollPosition;
	/// <summary>
	/// Clock time of the last timed save, written by Straight; it stays null until the first one,
	/// so the overlay shows no time before then.
	/// </summary>
	private String autosaveTime;
	/// <summary>
	/// The name "default" marks an unnamed game: the main menu sees it on its first draw and
	/// switches to NewGame. The .gd save first fires after 60 seconds and then every 60; the .bak
	/// copy first fires after 70 and then every 70.
	/// </summary>
	void Start() {
		Game.current = new Game();
		Game.current.knight.name = "default";
		InvokeRepeating("Straight", 60.0f, 60.0f);
		InvokeRepeating("Autosave", 70.0f, 70.0f);
	}
	void Update() {

	}
	
	void Straight() {
	
		// autosaveOn gates both timed saves and the autosave status line.
		if (autosaveOn == true) {
			autosaveTime = System.DateTime.Now.ToString("HH:mm:ss");
			SaveLoad.Save(Game.current.knight.name + ".gd");
		}

		
		
	}
	/// <summary>
	/// Writes a separate copy under the sculpture name plus " -Autosave.bak" on its own timer; with
	/// periods of 60 and 70 seconds, the two saves coincide only every 420 seconds.
	/// </summary>
	void Autosave() {
	    if (autosaveOn == true) {
			SaveLoad.Save(Game.current.knight.name + " -Autosave.bak");
	   	}	
	}
	
	float GetFloat(string stringValue, float defaultValue) {
		float valueOut = defaultValue;
		float.TryParse(stringValue, out valueOut);
		return valueOut;
	}
	
	/// <summary>
	/// Unity can call OnGUI several times per frame (layout, input, repaint), and each call redraws
	/// the whole screen from currentMenu.
	/// </summary>
	void OnGUI() {
		bool menuOn = currentMenu == Menu.MainMenu;
		GUIStyle style = new GUIStyle(GUI.skin.label);
  		style.fontSize = 12;
  		GUI.backgroundColor = Color.blue;	
		// The full-screen area and the flexible spaces on both sides and above center the
		// GUILayout content; the End calls at the bottom must stay paired with these Begins in
		// reverse order.
		GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		
		// F10 saves under the current name at once and shows the Auto Saved screen.
		if (Input.GetKeyUp(KeyCode.F10)) {
			SaveLoad.Save(Game.current.knight.name + ".gd");
			currentMenu = MainMenu.Menu.Auto;
		}
		
		if (Input.GetKeyUp(KeyCode.Escape)) {
			// menuOn starts true only while the main menu is open, so Escape closes the main
			// menu and opens it from anywhere else.
			menuOn = !menuOn;
			if(menuOn) {
				currentMenu = Menu.MainMenu;
			
			} else {
				currentMenu = Menu.Toggle;
			};
		};
		// A positive t on the camera's saveMesh shows a notice over any screen: a value of 1 picks
		// the one-line message, any other positive value the four-box one. Ok sets t back to 0,
		// which hides the notice.
		if(GameObject.Find("Main Camera").GetComponent<saveMesh>().t > 0) {
			if (GameObject.Find("Main Camera").GetComponent<saveMesh>().t == 1) {
				GUILayout.Box("Exported to straightcubes in Documents");
				GUILayout.Space(10);
			} else {
				GUILayout.Box("Only Export to .obj is limited. cubestudio.example");
				GUILayout.Space(5);
				GUILayout.Box("100 cubes max on Limited version. Please upgrade");
				GUILayout.Space(5);
				GUILayout.Box("Please test it out on 100");
				GUILayout.Space(5);
				GUILayout.Box("cubestudio.example");
				GUILayout.Space(5);
			}
			if (GUILayout.Button("Ok")) {
				currentMenu = Menu.Toggle;
				GameObject.Find("Main Camera").GetComponent<saveMesh>().t = 0;
			}
		}
		if(currentMenu == Menu.MainMenu) {
		
			GUI.backgroundColor = Color.blue;	
		
			
			// Fixed labels stacked 20 pixels apart down the top-right corner, starting 180 pixels
			// in from the right edge.
			GUI.Label(new Rect(Screen.width - 180, 10, 180, 80), "Copyright (C) Jane Doe",style);
			GUI.Label(new Rect(Screen.width - 180, 30, 180, 80), "cubestudio.example",style);
			GUI.Label(new Rect(Screen.width - 180, 50, 340, 80), "Press Space to add Cube",style);
			GUI.Label(new Rect(Screen.width - 180, 70, 340, 80), "Left Mouse To Select Cube",style);
			GUI.Label(new Rect(Screen.width - 180, 90, 340, 80), "Middle Mouse or R To Rubix",style);
			GUI.Label(new Rect(Screen.width - 180, 110, 340, 80), "Right Mouse To Delete Cube",style);
			GUI.Label(new Rect(Screen.width - 180, 130, 340, 80), "Press h to freez",style);
			GUI.Label(new Rect(Screen.width - 180, 150, 340, 80), "Shift to fly faster",style);
			GUI.Label(new Rect(Screen.width - 180, 170, 340, 80), "MouseScroll adjust color",style);
			GUI.Label(new Rect(Screen.width - 180, 190, 340, 80), "Press T to Toggle Material",style);
			GUI.Label(new Rect(Screen.width - 180, 210, 340, 80), "ASDW to move",style);
			GUI.Label(new Rect(Screen.width - 180, 230, 340, 80), "Y if Stuck",style);
			GUI.Label(new Rect(Screen.width - 180, 250, 340, 80), "O to toggle flying/walking",style);
			GUI.Label(new Rect(Screen.width - 180, 270, 340, 80), "X to Export to mydocuments",style);
			GUI.Label(new Rect(Screen.width - 180, 290, 340, 80), "F10 To AutoSave",style);
			GUI.Label(new Rect(Screen.width - 180, 310, 340, 80), "1-9 color history",style);
			GUI.Label(new Rect(Screen.width - 180, 330, 340, 80), "There is .bak file just incase",style);
			
			GUILayout.Box("Straight Cube Game");
			GUILayout.Space(10);
			
			
			// Reached on the first draw after Start, whose placeholder name sends the player to
			// name a new sculpture before the main menu can be used.
			if (Game.current.knight.name == "default") {
				Game.current = new Game();
				currentMenu = Menu.NewGame;
			}
			
			if (GUILayout.Button("New Game")) {
				Game.current = new Game();
				
				// Reloads scene index 0 after Game.current has been replaced.
				Application.LoadLevel(0);
			}
			
			if (GUILayout.Button("Load")) {
				SaveLoad.Load();
				currentMenu = Menu.Continue;
			}
			if (GUILayout.Button("Export To Obj")) {
				
				GameObject.Find("Main Camera").GetComponent<saveMesh>().xd = 1;
				currentMenu = Menu.Toggle;
				
			}
			if (GUILayout.Button("Import Obj")) {
				currentMenu = Menu.Import;
			}
			
			if (GUILayout.Button("Exit Menu")) {
				
				
				currentMenu = Menu.Toggle;
				
			}
			
			if (GUILayout.Button("Quit")) {
				
				Application.Quit();
				currentMenu = Menu.Toggle;
			}
			
			// Sixteen 10-pixel spaces add 160 pixels below the buttons, which pushes the centered
			// block upward.
			GUILayout.Space(10);
			GUILayout.Space(10);
			GUILayout.Space(10);
			GUILayout.Space(10);
			GUILayout.Space(10);
			GUILayout.Space(10);
			GUILayout.Space(10);
			GUILayout.Space(10);
			GUILayout.Space(10);
			GUILayout.Space(10);
			GUILayout.Space(10);
			GUILayout.Space(10);
			GUILayout.Space(10);
			GUILayout.Space(10);
			GUILayout.Space(10);
			GUILayout.Space(10);
		}
		else if(currentMenu == Menu.NewGame)
		{
			GUILayout.Box("Name Your Sculpture");
			GUILayout.Space(10);
			GUILayout.Label("Name");
			// TextField accepts at most 20 characters.
			sculptureName = GUILayout.TextField(sculptureName,20);
			if (GUILayout.Button("Save")) {
			    // A name that already has a .gd file in save/, or the duplicate marker itself, is
			    // replaced by the marker and nothing is written. An empty name skips this check.
			    if (sculptureName == "error duplicate" || (sculptureName != string.Empty && File.Exists(SaveLoad.targetFolder + "save/" + sculptureName + ".gd"))) {
					sculptureName = "error duplicate";
			    } else {
					// The new Game is saved at once under the chosen name, so from then on that
					// name has a .gd file and is refused as a duplicate.
					Game.current = new Game();
					Game.current.knight.name = sculptureName;
					SaveLoad.Save(Game.current.knight.name + ".gd");
					currentMenu = Menu.Toggle;
					
				}
					
			}
			
			
			GUILayout.Space(10);
			
			if (GUILayout.Button("Load")) {
				SaveLoad.Load();
				currentMenu = Menu.Continue;
			}
			
		}
		else if(currentMenu == Menu.Toggle)
		{
			// The overlay places its labels by fixed rects on a transparent background and adds no
			// GUILayout controls, so the centered area stays empty.
			GUI.backgroundColor = Color.clear;
			GUI.Label(new Rect(Screen.width - 194, 10, 194, 80), "cubestudio.example",style);
			GUI.Label(new Rect(Screen.width - 194, 30, 194, 80), "Upgrade to Pro Version",style);
			GUI.Label(new Rect(Screen.width - 194, 50, 194, 80), "Press Escape for Menu",style);
			GUI.Label(new Rect(Screen.width - 194, 70, 194, 80), "F10 To Save",style);
			GUI.Label(new Rect(Screen.width - 194, 90, 194, 80), "Working on "+ Game.current.knight.name,style);
			
			
			if (autosaveOn == true) {
				GUI.Label(new Rect(Screen.width - 194, 110, 194, 80), "Autosave on " + autosaveTime,style);
	   		}
			
			
		}
		else if(currentMenu == Menu.Auto)
		{
			
			GUILayout.Box("Auto Saved");
			
			GUILayout.Space(10);
			
			if (GUILayout.Button("Ok")) {
				
				
				currentMenu = Menu.Toggle;
				
			}
			
		}
		
		else if(currentMenu == Menu.Continue)
		{
			
			GUI.backgroundColor = Color.blue;
			GUILayout.Box("Select Save File");
			
			GUILayout.Space(10);
			
			scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(400));
			GUILayout.BeginVertical(GUI.skin.box);
			
			foreach (Game g in SaveLoad.savedGames) {
				
				GUILayout.Label(g.knight.name, GUI.skin.box, GUILayout.ExpandWidth(true));
				// A save loads when its row is clicked; each row is tested against its own
				// laid-out rect.
				if (Event.current.type == EventType.MouseDown) {
					if (GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition)) {
						
						// The clicked Game becomes current, and every object tagged Cubes or
						// Import is passed to Destroy before AfterLoad is called.
						Game.current = g;
						currentMenu = Menu.Toggle;
						foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Cubes")) {
							Destroy(obj);
						}
						
						foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Import")) {
							Destroy(obj);
						}
						
						
						SaveLoad.AfterLoad();
						
					}
					
				}
				
				
			}
			GUILayout.EndVertical();
			
			GUILayout.EndScrollView();
			
			GUILayout.Space(10);
			
			if (GUILayout.Button("Cancel")) {
				
				currentMenu = Menu.MainMenu;
				
				
			}
			
		} else if (currentMenu == Menu.Import)
		{
			GUI.backgroundColor = Color.blue;
			GUILayout.Box("Select .obj File");
			GUILayout.Space(10);
			scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(400));
			GUILayout.BeginVertical(GUI.skin.box);
			System.IO.DirectoryInfo dinfo = new System.IO.DirectoryInfo(SaveLoad.targetFolder + "export");
			// Before the first export the folder doesn't exist yet; an empty one lists no files.
			dinfo.Create();
			System.IO.FileInfo[] Files = dinfo.GetFiles("*.obj");
			
			// Array.Sort orders Files by their write times, and Reverse puts the newest first: for
			// files written at 8:00, 10:00 and 9:00, the order becomes 8, 9, 10 and then 10, 9, 8.
			var dates = new DateTime[Files.Length];
	        for(int i = 0; i < Files.Length; i++) {
	            dates[i] = Files[i].LastWriteTime;
	        }
	        Array.Sort(dates, Files);
	        Array.Reverse(Files);
			
			foreach (System.IO.FileInfo f in Files)
			{
				
				GUILayout.Label(f.Name, GUI.skin.box, GUILayout.ExpandWidth(true));
				// As with saves, an .obj loads when its row is clicked.
				if (Event.current.type == EventType.MouseDown) {
					if (GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition)) {
						// A clicked file starts a new Game named after the file name with its
						// extension, such as "chair.obj". Its path goes into import, and the
						// tagged objects are passed to Destroy before ImportLoad is called.
						Game.current = new Game();
						Game.current.knight.name = f.Name;
						SaveLoad.Save(string.Empty);
						import = f.FullName;
						
						
						foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Cubes")) {
							Destroy(obj);
						}
						
						foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Import")) {
							Destroy(obj);
						}
						
						
						SaveLoad.ImportLoad();
						
						currentMenu = Menu.Toggle;
						
					}
				}
			}
			GUILayout.EndVertical();
			GUILayout.EndScrollView();
			GUILayout.Space(10);
			if (GUILayout.Button("Cancel"))
			{
				currentMenu = Menu.MainMenu;
			}
		}
		// Closes the centering group opened at the top of OnGUI, in reverse order.
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
}

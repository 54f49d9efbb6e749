/*
 * Runs a text session in place of Unity's input and frame loop. Start registers the build's
 * scenes, builds one and runs its first frame. Do turns each command line into a script method
 * call or a physics message, followed by one or more frames of Engine.Step. Taps call a public
 * method on the first matching script. Waits and stays run as many 0.02-second frames as their
 * seconds round to. Touches send trigger messages about the first active object with a tag to the
 * bus, and Show prints the active object tree and the saved values.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns a player's typed commands into the taps, touches and waiting that Unity would pass on to
/// the scripts. "The bus" is the object with GamePlay.
/// </summary>
public static class Host
{
	public static void Start (string scene)
	{
		Scenes.Register ();
		Engine.Load (scene);
		Engine.Step ();
	}

	public static string Do (string command)
	{
		// Empty entries are dropped, so repeated spaces don't matter; the first word picks the
		// command.
		string[] words = command.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words [0]) {
		case "click":
			MethodInfo method = null;
			// Objects are searched in list order and scripts in the order they were added. The
			// predicate sets method, so after the search it holds the match. DeclaredOnly limits
			// taps to methods declared by the script's own class, not inherited ones such as
			// StartCoroutine.
			MonoBehaviour script = Engine.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.GetComponents<MonoBehaviour> ())
				.FirstOrDefault (s => s.enabled && (method = s.GetType ().GetMethod (words [1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) != null);
			if (script == null)
				return "no button " + words [1];
			// Engine.Load clears and rebuilds the object list, so a different first object after
			// the frame shows that the tap loaded a scene.
			GameObject first = Engine.objects [0];
			method.Invoke (script, BindingFlags.DoNotWrapExceptions, null, null, null);
			Engine.Step ();
			// A tap that loads a scene also runs the new scene's first frame.
			if (Engine.objects.FirstOrDefault () != first)
				Engine.Step ();
			return "";
		case "wait":
			Run (float.Parse (words [1]));
			return "";
		case "hit":
			// Each hit is one OnCollisionEnter with its own frame, so hit 3 runs three frames.
			for (int i = 0; i < int.Parse (words [1]); i++) {
				Bus ().SendMessage ("OnCollisionEnter", new Collision ());
				Engine.Step ();
			}
			return "";
		case "show":
			return Show ();
		}
		// Every remaining command names a tag, and only objects active in the hierarchy are found.
		GameObject touched = GameObject.FindGameObjectsWithTag (words [1]).FirstOrDefault ();
		if (touched == null)
			return "nothing tagged " + words [1];
		Collider collider = touched.GetComponent<Collider> ();
		switch (words [0]) {
		case "enter":
		case "exit":
			Bus ().SendMessage (words [0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", collider);
			Engine.Step ();
			return "";
		case "stay":
			// The action runs inside each frame after FixedUpdate, and only while time runs. Once
			// the touched object goes inactive, the frames go on without stay messages.
			Run (float.Parse (words [2]), () => {
				if (touched.activeInHierarchy) {
					Bus ().GetComponent<Rigidbody> ().velocity = Vector3.zero;
					Bus ().SendMessage ("OnTriggerStay", collider);
				}
			});
			return "";
		}
		return "unknown command " + words [0];
	}

	static GameObject Bus ()
	{
		// First throws when the loaded scene has no GamePlay object, as in the menu.
		return Engine.objects.First (o => o.GetComponent<GamePlay> () != null);
	}

	static void Run (float seconds, Action physics = null)
	{
		// The frame count is seconds over 0.02, rounded: 4 gives 200 frames, 0.1 gives 5.
		for (int i = 0; i < Math.Round (seconds / Engine.StepSeconds); i++)
			Engine.Step (physics);
	}

	static string Show ()
	{
		StringBuilder screen = new StringBuilder ("scene " + Application.loadedLevelName + "\n");
		foreach (GameObject root in Engine.objects.Where (o => o.transform.parent == null))
			Show (root.transform, "", screen);
		screen.Append ("saved");
		foreach (var saved in PlayerPrefs.saved)
			screen.Append (" " + saved.Key + "=" + saved.Value);
		return screen.ToString ();
	}

	static void Show (Transform shown, string indent, StringBuilder screen)
	{
		// An inactive object is skipped with its whole subtree, and a disabled Canvas hides its
		// children too.
		if (!shown.gameObject.activeSelf)
			return;
		screen.Append (indent + shown.gameObject.name);
		Text text = shown.GetComponent<Text> ();
		if (text != null)
			screen.Append (" \"" + text.text + "\"");
		if (shown.localScale.x != 1 || shown.localScale.y != 1 || shown.localScale.z != 1)
			screen.Append (" scale " + shown.localScale);
		if (shown.GetComponent<Canvas> () is Canvas canvas && !canvas.enabled) {
			screen.Append (" (hidden)\n");
			return;
		}
		screen.Append ("\n");
		for (int i = 0; i < shown.childCount; i++)
			Show (shown.GetChild (i), indent + "  ", screen);
	}
}

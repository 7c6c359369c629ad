// Commands of the text table and the shield.
using System;
using Google2u;
using UnityEngine;

public static class TextCommands {
	/// <summary>
	/// Handles only text and shield, returning false otherwise; text reads one argument.
	/// </summary>
	public static bool Run(Scene _scene, string _cmd, string[] _args) {
		switch (_cmd) {
			case "text": Text(_args[0]); return true;
			case "shield": Shield(_scene); return true;
			default: return false;
		}
	}

	/// <summary>
	/// A null row prints none; any other row is cast to TextInfoRow and prints its index in
	/// TextInfo.Rows and its key.
	/// </summary>
	static string Describe(IGoogle2uRow _row) {
		return _row == null ? "none" : "row " + TextInfo.Instance.Rows.IndexOf((TextInfoRow)_row) + " (" + ((TextInfoRow)_row)._Key + ")";
	}

	static void Text(string _name) {
		Console.WriteLine("GetRow(string): " + Describe(TextInfo.Instance.GetRow(_name)));
		Console.WriteLine("GetGenRow(string): " + Describe(TextInfo.Instance.GetGenRow(_name)));
		TextInfo.rowIds id;
		// The enum lookup runs only when the name parses and IsDefined accepts it, since
		// Enum.TryParse also accepts numeric strings that name no member.
		if (Enum.TryParse(_name, out id) && Enum.IsDefined(typeof(TextInfo.rowIds), id)) {
			Console.WriteLine("GetRow(rowIds): " + Describe(TextInfo.Instance.GetRow(id)));
		}
	}

	/// <summary>
	/// A holder moving each frame carries the shield; after a few frames the shield is detached.
	/// </summary>
	public static Shield MakeMovingShield(Vector3 _step, int _frames) {
		Mover holder = Scene.Make<Mover>("SHIELD_HOLDER");
		holder.m_Step = _step;
		Shield shield = Scene.Make<Shield>("Shield", holder.transform);
		shield.m_Rigidbody = shield.gameObject.AddComponent<Rigidbody>();
		// Kinematic, so physics doesn't move it while it is parented to the holder.
		shield.m_Rigidbody.isKinematic = true;
		shield.m_DetachVelScale = 2f;
		holder.gameObject.SetActive(true);
		shield.gameObject.SetActive(true);
		// The holder moves for these frames before the shield is returned.
		Host.RunFrames(_frames);
		return shield;
	}

	static void Shield(Scene _scene) {
		// Five frames of 0.1 steps along x before the detach, whose resulting velocity, parent and
		// diorama cleanup entry are printed.
		Shield shield = MakeMovingShield(new Vector3(0.1f, 0f, 0f), 5);
		Console.WriteLine("before detach: parent " + shield.transform.parent.name);
		shield.Detach();
		Vector3 v = shield.m_Rigidbody.velocity;
		Console.WriteLine("parent: " + (shield.transform.parent == null ? "none" : shield.transform.parent.name));
		Console.WriteLine("velocity: " + v.x.ToString("0.##") + ", " + v.y.ToString("0.##") + ", " + v.z.ToString("0.##"));
		Console.WriteLine("kinematic: " + shield.m_Rigidbody.isKinematic);
		Console.WriteLine("in diorama cleanup: " + FTKHub.Instance.m_ActiveDiorama.m_DioramaCleanup.Contains(shield.gameObject));
	}
}

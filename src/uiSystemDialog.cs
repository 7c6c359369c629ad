/*
 * Builds a hidden bug report form from a prefab under this dialog and shows it on request.
 */
using System;
using UnityEngine;

public class uiSystemDialog : MonoBehaviour {
	private static uiSystemDialog gInstance;
	public static uiSystemDialog Instance { get { if (gInstance == null) gInstance = FindObjectOfType<uiSystemDialog>(); return gInstance; } }

	/// <summary>Active while a system dialog is open.</summary>
	public Transform m_DialogRoot;
	public GameObject m_BugFormPrefab;
	[NonSerialized]
	public GameObject m_BugForm;

	public void CreateBugReport() {
		// CreateBugReport must run before ShowBugForm, which uses the form made here.
		m_BugForm = Instantiate(m_BugFormPrefab);
		// Passing false keeps the prefab's local placement under the new parent.
		m_BugForm.transform.SetParent(transform, false);
		m_BugForm.SetActive(false);
	}

	public void ShowBugForm(Action _afterOpen) {
		m_BugForm.SetActive(true);
		if (_afterOpen != null) _afterOpen();
	}
}

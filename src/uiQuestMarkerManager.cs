/*
 * Creates markers and marker holders and parents them under the overworld marker UI. Instance
 * finds the manager in the scene on first use, or InitializeSingleton sets it directly.
 * CreateHolder builds a holder for a hex, either a timer holder or a plain one, and parents it
 * under this object. The quest Assign overload uses the quest prefab and takes visibility, active
 * state and head height from its arguments. The ping overload always shows the icon and uses the
 * fixed non-enemy height.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

public class uiQuestMarkerManager : MonoBehaviour, OnOffManager.ISingleton
{
	[SerializeField]
	public uiQuestMarker m_QuestMarkPrefab;

	[SerializeField]
	public uiQuestMarker m_PingMarkerPrefab;

	[SerializeField]
	public uiMarkerHolder m_MarkerHolderPrefab;

	[SerializeField]
	public uiMarkerTimer m_MarkerTimerPrefab;

	public float m_PingMarkerHeight;

	public CanvasGroup m_CanvasGroup;

	private static uiQuestMarkerManager gInstance;

	public static uiQuestMarkerManager Instance
	{
		get
		{
			if (gInstance == null)
			{
				gInstance = FindObjectOfType<uiQuestMarkerManager>();
			}
			return gInstance;
		}
	}

	public void InitializeSingleton()
	{
		gInstance = this;
	}

	public uiQuestMarker Assign(MiniHexInfo _mhi, uiMarkerHolder _markerHolder, bool _hidden, bool _isEnabled)
	{
		uiQuestMarker marker = Instantiate(m_QuestMarkPrefab);
		marker.m_RawImage.enabled = !_hidden;
		// The marker is parented before AddToMarkerHolder, which reads the holder's grid and sets
		// the local position.
		marker.transform.SetParent(_markerHolder.transform.parent, false);
		marker.transform.localScale = Vector3.one;
		marker.AddToMarkerHolder(_markerHolder);
		// The active state is applied after the drop coroutine has already started.
		marker.gameObject.SetActive(_isEnabled);
		// _mhi and its m_AttachedObject must be non-null here.
		CharacterEventListener listener = _mhi.m_AttachedObject.GetComponent<CharacterEventListener>();
		if (listener)
		{
			marker.m_TopHeadHeight = (listener.m_TargetTopHead.position - _mhi.transform.position).y;
		}
		else
		{
			marker.m_TopHeadHeight = marker.m_NonEnemyHeight;
		}
		return marker;
	}

	public uiQuestMarker Assign(uiMarkerHolder _markerHolder)
	{
		uiQuestMarker marker = Instantiate(m_PingMarkerPrefab);
		marker.m_RawImage.enabled = true;
		marker.transform.SetParent(_markerHolder.transform.parent, false);
		marker.transform.localScale = Vector3.one;
		marker.AddToMarkerHolder(_markerHolder);
		marker.m_TopHeadHeight = marker.m_NonEnemyHeight;
		return marker;
	}

	public uiMarkerHolder CreateHolder(HexLand _hexLand, bool _timer = false)
	{
		uiMarkerHolder holder = null;
		if (_timer)
		{
			// The timer prefab is assigned to a uiMarkerHolder variable, so uiMarkerTimer derives
			// from uiMarkerHolder.
			holder = Instantiate(m_MarkerTimerPrefab);
		}
		else
		{
			holder = Instantiate(m_MarkerHolderPrefab);
		}
		holder.m_HexLand = _hexLand;
		holder.transform.SetParent(transform, false);
		holder.transform.localScale = Vector3.one;
		return holder;
	}

	public void AttachBoatHealth(uiBoatHealthOW _boatHealthBar)
	{
		_boatHealthBar.transform.SetParent(transform, false);
		_boatHealthBar.transform.localScale = Vector3.one;
	}
}

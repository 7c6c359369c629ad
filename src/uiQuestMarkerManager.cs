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
				gInstance = UnityEngine.Object.FindObjectOfType<uiQuestMarkerManager>();
			}
			return gInstance;
		}
	}

	/// <summary>
	/// Called by OnOffManager; sets the instance directly so Instance skips the FindObjectOfType
	/// scene search.
	/// </summary>
	public void InitializeSingleton()
	{
		gInstance = this;
	}

	/// <summary>
	/// Quest marker for a tile. It is parented and placed before SetActive, so even a disabled
	/// marker takes part in the holder count.
	/// </summary>
	public uiQuestMarker Assign(MiniHexInfo _mhi, uiMarkerHolder _markerHolder, bool _hidden, bool _isEnabled)
	{
		uiQuestMarker uiQuestMarker = UnityEngine.Object.Instantiate(m_QuestMarkPrefab);
		uiQuestMarker.m_RawImage.enabled = !_hidden;
		uiQuestMarker.transform.SetParent(_markerHolder.transform.parent, false);
		uiQuestMarker.transform.localScale = Vector3.one;
		uiQuestMarker.AddToMarkerHolder(_markerHolder);
		uiQuestMarker.gameObject.SetActive(_isEnabled);
		// _mhi.m_AttachedObject must be non-null; a character listener supplies head height,
		// anything else uses m_NonEnemyHeight.
		CharacterEventListener component = _mhi.m_AttachedObject.GetComponent<CharacterEventListener>();
		if ((bool)component)
		{
			Vector3 vector = component.m_TargetTopHead.position - _mhi.transform.position;
			uiQuestMarker.m_TopHeadHeight = vector.y;
		}
		else
		{
			uiQuestMarker.m_TopHeadHeight = uiQuestMarker.m_NonEnemyHeight;
		}
		return uiQuestMarker;
	}

	/// <summary>
	/// Ping marker: always visible and active, with the fixed non-enemy height.
	/// </summary>
	public uiQuestMarker Assign(uiMarkerHolder _markerHolder)
	{
		uiQuestMarker uiQuestMarker = UnityEngine.Object.Instantiate(m_PingMarkerPrefab);
		uiQuestMarker.m_RawImage.enabled = true;
		uiQuestMarker.transform.SetParent(_markerHolder.transform.parent, false);
		uiQuestMarker.transform.localScale = Vector3.one;
		uiQuestMarker.AddToMarkerHolder(_markerHolder);
		uiQuestMarker.m_TopHeadHeight = uiQuestMarker.m_NonEnemyHeight;
		return uiQuestMarker;
	}

	/// <summary>
	/// Timer holders come from their own prefab but are treated as uiMarkerHolder; all holders sit
	/// under this manager.
	/// </summary>
	public uiMarkerHolder CreateHolder(HexLand _hexLand, bool _timer = false)
	{
		uiMarkerHolder uiMarkerHolder = null;
		if (_timer)
		{
			uiMarkerHolder = UnityEngine.Object.Instantiate(m_MarkerTimerPrefab);
		}
		else
		{
			uiMarkerHolder = UnityEngine.Object.Instantiate(m_MarkerHolderPrefab);
		}
		uiMarkerHolder.m_HexLand = _hexLand;
		uiMarkerHolder.transform.SetParent(base.transform, false);
		uiMarkerHolder.transform.localScale = Vector3.one;
		return uiMarkerHolder;
	}

	public void AttachBoatHealth(uiBoatHealthOW _boatHealthBar)
	{
		_boatHealthBar.transform.SetParent(base.transform, false);
		_boatHealthBar.transform.localScale = Vector3.one;
	}
}

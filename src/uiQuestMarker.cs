/*
 * Shows a quest or ping marker icon over an overworld hex's marker holder and keeps each holder's
 * m_MarkerCount in step with the markers attached to it. SetMarker moves a marker to a new holder:
 * it releases the old holder, reparents the marker, picks its head height from the hex's point of
 * interest, then calls AddToMarkerHolder. AddToMarkerHolder counts the marker in, sizes it to the
 * holder grid's cell and places it on the canvas at the screen point of the raised world position.
 * It then starts the drop animation. OnClick moves the camera to the holder's position.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

public class uiQuestMarker : MonoBehaviour
{
	[SerializeField]
	public RawImage m_RawImage;

	[NonSerialized]
	public int m_QuestID;

	public float m_YOffset;

	public float m_NonEnemyHeight;

	[NonSerialized]
	public float m_TopHeadHeight;

	[NonSerialized]
	public uiMarkerHolder m_MarkerHolder;

	[NonSerialized]
	public Vector3 m_WorldPos;

	[NonSerialized]
	public bool m_IsPing;

	[NonSerialized]
	public bool m_MarkerLanded;

	public void Setup(int _questID)
	{
		m_QuestID = _questID;
	}

	public void AddToMarkerHolder(uiMarkerHolder _markerHolder)
	{
		m_MarkerHolder = _markerHolder;
		// Every call adds one to the count, so it must be balanced by one RemoveFromMarkerHolder.
		m_MarkerHolder.m_MarkerCount++;
		m_WorldPos = m_MarkerHolder.GetWorldPos();
		RectTransform rectTransform = GetComponent<RectTransform>();
		GridLayoutGroup grid = _markerHolder.GetComponent<GridLayoutGroup>();
		rectTransform.sizeDelta = grid.cellSize;
		Vector3 pos = m_WorldPos;
		// The start point is the holder's world position lifted by the drop height, and this same
		// raised point goes to the drop coroutine.
		pos.y += VisualParams.Instance.m_QuestMarkDropHeight;
		Vector3 viewportPos = FTKHub.Instance.m_OverworldCamera.WorldToViewportPoint(pos);
		Vector3 localPosition;
		// Viewport 0..1 maps to -width/2..width/2; e.g. width 1920 and viewport x 0.25 give 480 -
		// 960 = -480.
		localPosition.x = FTKUI.Instance.m_MainCanvas.rect.width * viewportPos.x - FTKUI.Instance.m_MainCanvas.rect.width / 2f;
		localPosition.y = FTKUI.Instance.m_MainCanvas.rect.height * viewportPos.y - FTKUI.Instance.m_MainCanvas.rect.height / 2f;
		localPosition.z = 0f;
		rectTransform.localPosition = localPosition;
		// The coroutine runs on SerializeGO, so deactivating this marker does not stop it.
		SerializeGO.Instance.StartCoroutine(SerializeGO.Instance.DropMarkerCoroutine(this, pos));
	}

	public void SetMarker(uiMarkerHolder _markerHolder)
	{
		// The old holder is released, the same one too, as AddToMarkerHolder counts the marker in
		// again below.
		if (m_MarkerHolder)
		{
			RemoveFromMarkerHolder(m_MarkerHolder);
		}
		m_MarkerHolder = _markerHolder;
		transform.SetParent(m_MarkerHolder.transform.parent, false);
		gameObject.SetActive(true);
		MiniHexInfo poi = m_MarkerHolder.m_HexLand.GetPOI();
		if (poi)
		{
			CharacterEventListener listener = poi.m_AttachedObject.GetComponent<CharacterEventListener>();
			if (listener)
			{
				// This is the height of the character's top-head target above the point of
				// interest's root.
				m_TopHeadHeight = (listener.m_TargetTopHead.position - poi.transform.position).y;
			}
			else
			{
				m_TopHeadHeight = m_NonEnemyHeight;
			}
		}
		else
		{
			m_TopHeadHeight = m_NonEnemyHeight;
		}
		AddToMarkerHolder(m_MarkerHolder);
	}

	public void RemoveFromMarkerHolder(uiMarkerHolder _markerHolder)
	{
		transform.SetParent(null);
		// This balances the increment in AddToMarkerHolder.
		_markerHolder.m_MarkerCount--;
	}

	public void OnClick()
	{
		// The position is read from the holder at click time, not from the cached m_WorldPos.
		RtsCamera.Instance.FollowPosition(m_MarkerHolder.GetWorldPos(), false, false);
	}
}

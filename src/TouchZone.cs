/*
 * Tracks pointers in the zone by pointerId in the order they went down, and sends the earliest
 * held pointer's world position to the assigned Player. All events are ignored when no player is
 * set or the player is an AIPlayer. Down adds a pointer once, move updates a known pointer, and
 * exit removes one. Example: fingers 3 then 5 go down; when 3 lifts, the player gets OnTochDown at
 * finger 5's last position, so control passes to it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;

public class TouchZone : MonoBehaviour
{
	private OrderedDictionary<int, Vector3> touchStore = new OrderedDictionary<int, Vector3>();

	BasePlayer player;

	void Awake () {
		// The store is created again here, so any entries from before Awake are dropped.
		touchStore = new OrderedDictionary<int, Vector3> ();
	}

	public void SetZoneForPlayer(BasePlayer _player)
	{
		this.player = _player;
	}
    
	public void OnTochDown (BaseEventData bed) {
		if (!player || player is AIPlayer)
		{
			return;
		}

		PointerEventData ped = (PointerEventData)bed;

		int key = ped.pointerId;

		if (!touchStore.ContainsKey(key))
		{
			// A pointer id already held keeps its first position; a repeated down only forwards
			// the current earliest pointer again.
			Vector3 worldPos = Camera.main.ScreenToWorldPoint (ped.position);
			touchStore.Add (key, worldPos);
		}

		// Always true after an add; First() is the earliest finger still down.
		if (touchStore.Count > 0)
		{
			((Player)player).OnTochDown (touchStore.First().Value);
		}
	}

	public void OnTouchMove(BaseEventData bed)
	{
		if (!player || player is AIPlayer)
		{
			return;
		}

		PointerEventData ped = (PointerEventData)bed;

		int key = ped.pointerId;
        // Without the drag threshold, moves are delivered from the first pixel, so the player
        // follows the finger at once.
        ped.useDragThreshold = false;

        if (touchStore.ContainsKey(key))
		{
			Vector3 worldPos = Camera.main.ScreenToWorldPoint (ped.position);
			// Only pointers that started in this zone are updated, but every move still forwards
			// the earliest pointer's stored position.
			touchStore [key] = worldPos;
		}

		if (touchStore.Count > 0)
		{
			((Player)player).OnTouchMove (touchStore.First().Value);
		}
	}

	public void OnTouchExit(BaseEventData bed)
	{
		if (!player || player is AIPlayer)
		{
			return;
		}

		PointerEventData ped = (PointerEventData)bed;

		int key = ped.pointerId;

		if (touchStore.ContainsKey(key))
		{
			touchStore.Remove (key);
		}

		// When no pointers remain, nothing is forwarded and the player keeps its last input.
		if (touchStore.Count > 0)
		{
			((Player)player).OnTochDown (touchStore.First().Value);
		}
	}
}

/*
 * Lays out the tank tabs in one row. Tabs that are unlocked or for sale come first, then the
 * locked ones, and within each group they follow tier-list order. A child counts as a tank when
 * its name minus the first three characters equals a tierNames entry; for example, "T2_Heavy_Tank"
 * matches "Heavy_Tank". The position of that entry in tierNames picks the list (tier1 to tier4),
 * and the digit picks the slot, counted from 1. Lock state comes from lockingManager.lockInfos, so
 * LockingManager.Initialize must run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class OrganizeTiers : MonoBehaviour 
{
	private float CellWidth;
	public List<string> tierNames = new List<string>();
	public List<Transform> tier1 = new List<Transform>();
	public List<Transform> tier2 = new List<Transform>();
	public List<Transform> tier3 = new List<Transform>();
	public List<Transform> tier4 = new List<Transform>();	
	public int maxTiers;
	public List<List<Transform>> tiers = new List<List<Transform>>();
	public List<Color> tierIDColors = new List<Color>();
	public LockingManager lockingManager;
	public SetBoxCollider setBoxCollider;
	
	/// <summary>
	/// Must run before RePlaceItems, because it stores CellWidth and adds the four lists to tiers.
	/// </summary>
	public List<Transform> RePlaceItems_AND_Initialize(float _cellWidth)
	{
		CellWidth = _cellWidth;
		List<Transform> newOrder = new List<Transform>();
		// collect the tanks whose names match a tier name
		Transform[] t_children = GetComponentsInChildren<Transform>();
		List<Transform> tanks = new List<Transform>();
		bool found;
		string newName;
		for (int i = 0; i < t_children.Length; i++)
		{
			found = false;
			newName = t_children[i].gameObject.name;
			newName = newName.Remove(0,3);
			
			for (int j = 0; j < tierNames.Count; j++)
			{
				if (newName == tierNames[j])
					found = true;
			}
			
			if (found)
				tanks.Add(t_children[i]);
		}
		
		// These lists are appended on every call, so a second call gives eight entries and visits
		// each tab twice. RePlaceItems overwrites the first four slots instead.
		tiers.Add(tier1);
		tiers.Add(tier2);
		tiers.Add(tier3);
		tiers.Add(tier4);
		
		int index = -1;
		int tierIndex = -1;
		string tankName = string.Empty;
		for (int j = 0; j < tanks.Count; j++)
		{
			tankName = tanks[j].gameObject.name;
			// Skips this container if its own name matched a tier name.
			if (tankName == gameObject.name)
				continue;
			
			tierIndex = int.Parse(tankName.Substring(1, 1).ToString());
			tierIndex = tierIndex-1;
			tankName = tankName.Remove(0,3);
			for (int i = 0; i < tierNames.Count; i++)
			{
				if (tankName == tierNames[i])
				{
					index = i;
					break;
				}
			}
			// This assigns by index, so each tier list must already hold enough entries; for
			// example, digit 5 needs five. tierNames must also line up by position with tier1 to
			// tier4.
			tiers[index][tierIndex] = tanks[j].transform;
		}

		float defaultOffset = CellWidth;
		// order the tabs
		// get the unlocked ones first
		for (int i = 0; i < tiers.Count; i++)
		{
			for (int j = 0; j < tiers[i].Count; j++)
			{
				tankName = tiers[i][j].gameObject.name.Replace("(Clone)", string.Empty);
				// A tab that is locked but for sale counts as available and goes in the first
				// group.
				if (!lockingManager.lockInfos[tankName].locked || lockingManager.lockInfos[tankName].buy)
				{					
					newOrder.Add(tiers[i][j]);
				}
			}
		}
		// get the locked ones
		for (int i = 0; i < tiers.Count; i++)
		{
			for (int j = 0; j < tiers[i].Count; j++)
			{
				tankName = tiers[i][j].gameObject.name.Replace("(Clone)", string.Empty);
				if (lockingManager.lockInfos[tankName].locked && !lockingManager.lockInfos[tankName].buy)
				{
					newOrder.Add(tiers[i][j]);
				}
			}
		}		
		
		for (int i = 0; i < newOrder.Count; i++)
		{
			// Each tab sits one cell to the right of the last; with a CellWidth of 100, the third
			// tab is placed at x = 200.
			newOrder[i].localPosition = new Vector3(i * defaultOffset, 0, 0);
		}
		
		return newOrder;
	}

	/// <summary>
	/// Repeats the layout using the CellWidth and the tiers list set by
	/// RePlaceItems_AND_Initialize.
	/// </summary>
	public List<Transform> RePlaceItems(int passedSteps)
	{
		List<Transform> newOrder = new List<Transform>();
		// collect the tanks whose names match a tier name
		Transform[] t_children = GetComponentsInChildren<Transform>();
		List<Transform> tanks = new List<Transform>();
		bool found;
		string newName;
		for (int i = 0; i < t_children.Length; i++)
		{
			found = false;
			newName = t_children[i].gameObject.name;
			newName = newName.Remove(0,3);
			
			for (int j = 0; j < tierNames.Count; j++)
			{
				if (newName == tierNames[j])
					found = true;
			}
			
			if (found)
				tanks.Add(t_children[i]);
		}
		
		// Reassigns rather than appends, so tiers keeps four entries however often this is called.
		tiers[0] = tier1;
		tiers[1] = tier2;
		tiers[2] = tier3;
		tiers[3] = tier4;		
		
		int index = -1;
		int tierIndex = -1;
		string tankName = string.Empty;
		for (int j = 0; j < tanks.Count; j++)
		{
			tankName = tanks[j].gameObject.name;
			if (tankName == gameObject.name)
				continue;
			
			tierIndex = int.Parse(tankName.Substring(1, 1).ToString());
			tierIndex = tierIndex-1;
			tankName = tankName.Remove(0,3);
			for (int i = 0; i < tierNames.Count; i++)
			{
				if (tankName == tierNames[i])
				{
					index = i;
					break;
				}
			}
			tiers[index][tierIndex] = tanks[j].transform;
		}		

		float defaultOffset = CellWidth;
		// order the tabs
		// get the unlocked ones first
		for (int i = 0; i < tiers.Count; i++)
		{
			for (int j = 0; j < tiers[i].Count; j++)
			{
				tankName = tiers[i][j].gameObject.name.Replace("(Clone)", string.Empty);
				if (!lockingManager.lockInfos[tankName].locked || lockingManager.lockInfos[tankName].buy)
				{					
					newOrder.Add(tiers[i][j]);
				}
			}
		}
		// get the locked ones
		for (int i = 0; i < tiers.Count; i++)
		{
			for (int j = 0; j < tiers[i].Count; j++)
			{
				tankName = tiers[i][j].gameObject.name.Replace("(Clone)", string.Empty);
				if (lockingManager.lockInfos[tankName].locked && !lockingManager.lockInfos[tankName].buy)
				{					
					newOrder.Add(tiers[i][j]);
				}
			}
		}	

		for (int i = 0; i < newOrder.Count; i++)
		{
			newOrder[i].localPosition = new Vector3(i*defaultOffset, 0, 0);
		}

		return newOrder;
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}
}

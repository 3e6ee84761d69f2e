/*
 * Home object whose protection and maintenance state comes from cost strings set on the component.
 * init must run before startup. It creates the HomeProtection and HomeMaintenance helpers and
 * parses the cost arrays into their level tables. startup then hands the protectLevel and
 * maintainPercent fields to them by ref.
 */
using System;
using System.Globalization;
using UnityEngine;
using GameCollections;


public class HomeController : ObjectController
{
	public ObjectInfo oi;
	public PersonController[] persons;

	public int protectLevel;
	public int maintainPercent;
	public string[] protectCosts;
	public string[] maintainCosts;

	public HomeProtection protect;
	public HomeMaintenance maintain;
	public float sizeFactor;
	public float totalValue;

	public string titleText;
	public AboutInfo aboutInfo;

	public Sprite homeSprite;



	public void init() {
		protect = new HomeProtection(this);
		maintain = new HomeMaintenance(this);
		protect.copyCosts(protectCosts);
		maintain.copyCosts(maintainCosts);
	}

	public void startup() {
		protect.setLevel( ref protectLevel );
		maintain.setPercent( ref maintainPercent );
	}

	/// <summary>
	/// Any panel type other than Protect or Maintain yields 0.
	/// </summary>
	public float getLevelLeapCosts(PanelType type)
	{
		float result = 0.0f;
		if (type == PanelType.Protect) {
			result = protect.getLevelLeapCosts();
		}
		if (type == PanelType.Maintain) {
			result = maintain.getLevelLeapCosts();
		}
		return result;
	}


}


[System.Serializable]
public class AboutInfo
{
	public string[] lines;
}


[System.Serializable]
public class HomeProperty
{
	public int level;
	public int percent;
	public HomeSelect select;
	public LevelInfo[] levelInfo;
	protected HomeController hc;

	// Ctor
	public HomeProperty() {
		select = new HomeSelect(this);
		levelInfo = new LevelInfo[4];
		for (int vi = 0; vi < 4; vi++) {
			levelInfo[vi] = new LevelInfo();
		}
	}

	// Public
	public void copyCosts(string[] costs) {
		for (int vi = 0; vi < 4; vi++) {
			string[] vrSplit = costs[vi].Split(',');
			levelInfo[vi].price = float.Parse(vrSplit[0], CultureInfo.InvariantCulture);
			levelInfo[vi].percent = float.Parse(vrSplit[1], CultureInfo.InvariantCulture);
			levelInfo[vi].pscale = float.Parse(vrSplit[2], CultureInfo.InvariantCulture);
		}
	}
	public float getLevelPercent() {
		return levelInfo[select.level].percent;
	}
	protected void acceptLevel() {
		level = select.level;
		// The cast truncates, so a level percent of 37.8 is stored as 37.
		percent = (int)levelInfo[select.level].percent;
	}
	/// <summary>
	/// The price of the selected level less the price of the current one.
	/// </summary>
	public float getLevelLeapCosts() {
		// If the selected level costs 500 and the current level 200, the result is 300. Selecting
		// a cheaper level gives a negative value.
		return levelInfo[select.level].price - levelInfo[level].price;
	}

} // end class

using System;

[Serializable]
public class HighscoreRecord 
{
	public int rank;
	public string name;
	public int id;
	public int score;
	public int mode;	//the game mode like endurance will sort upward in rank instead of descending
	
	/// <summary>
	/// Name starts as an empty string rather than null, and the numeric fields start at zero.
	/// </summary>
	public HighscoreRecord()
	{
		name = String.Empty;
	}
	
	
	public override string ToString()
	{
		return "Highscore : " + rank + "\tname : " + name + "\tcharacter : " + id + "\tscore : " + score;
	}
	
	public virtual void Main(){}
}

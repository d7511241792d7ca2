/*
 * Serializable record of one high-score row, starting at ranking 0 and score 0. ToString joins its
 * four labeled fields with tabs.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class HighScoreData
{
	public	 int ranking;
	public	 CharacterID characterID;
	public	 string name;
	public	 int score;
	
	public HighScoreData()
	{
		ranking = 0;
		characterID = CharacterID.No2;
		name = "Marlowen";
		score = 0;
	}
	
	public override string ToString ()
	{
		return "Ranking:"+ranking+"\tCharacter:"+characterID+"\tPlayer:"+name+"\tScore:"+score;
	}
}

/*
 * Holds one fighter's fixed settings and forwards move lookups by AttackActions to its
 * CharacterAttackData table.
 */
using UnityEngine;

[System.Serializable]
public class CharacterData
{
    public string name = string.Empty;
    public string des = string.Empty;
    public string portraitPath = string.Empty;

    public int initHP;
    public float defenseStartTime;

    public CharacterAttackData attackActionsData;
    public ActionList actionCommandList;

    public AttackActions smashP;
    public AttackActions smashK;

    /// <summary>
    /// Arguments come in a different order than the fields, since the float dt follows the attack
    /// table. The constructor leaves actionCommandList unset, so it stays null.
    /// </summary>
    public CharacterData(string n, string d, string protrait, int hp, CharacterAttackData attackdata, float dt, AttackActions sp, AttackActions sk)
    {
        name = n;
        des = d;
        portraitPath = protrait;
        initHP = hp;
        attackActionsData = attackdata;
        defenseStartTime = dt;
        smashP = sp;
        smashK = sk;
    }

    public virtual AttackActionData GetAttackData(AttackActions attack)
    {
        return attackActionsData.GetAttackData(attack);
    }
}

using System.Collections.Generic;

/// <summary>
/// One group of a skill code, as FightConsts.groupSkill parses it and skillSet resolves it.
/// </summary>
public class AllSkill
{
    /// <summary>
    /// The effect's state type ("j_A" and so on), and its amount under that type.
    /// </summary>
    public string type;
    public Dictionary<string, int> num;
    public string algorithm;
    public bool isBaseAdd;
    public bool myself;
    public string whichControl;
    public int createNum;
    public int loop;
    public int percent;
    public int kill;
    public bool front;
    public bool back;
    public bool nomiss;
    public bool enemyDeadAdd;
    public bool myDeadAdd;
    public bool selfDeadAdd;
    public bool selfDeadBomb;
    public int appointHp;
    public bool underAttack;
    public bool critHurted;
    public bool attmiss;
    public bool hpHighEnergy;
    public int appointRound;
    public bool delaySign;
    public int reLifeHp;
    public int firstCamp;
    public int appointKind;
    public bool firstHp;
    public bool frontadd;
    public bool backadd;
    public bool critAdd;
}

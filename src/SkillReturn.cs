/*
 * Plain data holders for a skill's result: per-key hurt, health and energy values, the buffs
 * applied, and per-key attack details, where attDescribe can nest another SkillReturn.
 */
using System.Collections.Generic;

public class SkillReturn
{
	public Dictionary<int,int> hurtActivity;
	public Dictionary<int,int> healthActivity ;
	public Dictionary<int,int> energyActivity ;
	public List<stateBuff> state;
	public Dictionary<int,attDescribe> isReturnAtt ;
}

public class attDescribe
{
	public bool isAcco;
	public bool isCrit;
	public int accoDamage ;
	public bool accoCrit ;
	public SkillReturn skillr;
}

public class stateBuff
{
	public int activity ;
	public string type ;
	public int damage ;
	public string whichControl ;
	public int loop = -1;
}

/*
 * Parses compact skill strings into AllSkill records, then resolves one hero's skill use into buff
 * states and per-position damage, healing and energy totals. groupSkill turns a string such as
 * "A=120&AC/G=10&Y=2" into one record per '/' group. skillSet takes a table of such arrays and
 * chooses targets by Activity, where below 7 is one side and 7 and above is the other. It then
 * builds stateBuff entries, rolls crit and miss, and calls Hero.Hurt on each struck position.
 * selectValue maps a one-letter stat code to a Hero array property and serves both to read a stat
 * and to write a reaction state. skillSet may also rewrite the table it is given and assign it to
 * att.m_passiveskill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// All members are static; apart from the constants, the only shared state is controlIndex, while
/// the changing game data lives on the Hero objects and on the skill tables passed in.
/// </summary>
public static class FightConsts {

	//回合开始，英雄回复能量值
	public const int initEnergyValue = 70;
	//英雄受击后回复能量值
	public const int hurtEnergyValue = 15;
	//英雄被吸血后回复能量值
	public const int attractEnergyValue = 50;
	//英雄能量值的最大值
	public const int maxEnergyValue = 150;

	/// <summary>
	/// These codes are the keys of a skill string. groupSkill reads the modifier and trigger codes
	/// (such as L, Y, R, S, AC, AD) into AllSkill fields, and turns each effect code into a type of
	/// the form letter_code; for example AddSelfHp gives "d_G".
	/// </summary>
	public const string AddSelfDamage	= "AM";	//提高自身伤害
	public const string ReduceEnemyDamage = "B";	//降低敌方伤害
	public const string AddSelfCrit	= "C";	//提高自身暴击概率
	public const string ReduceEnemyCrit	= "D";	//降低敌方暴击概率
	public const string AddSelfCritDamage	= "E";	//提高自身暴击伤害
	public const string AddSelfDamageHp	= "F";	//吸自身伤血
	public const string AddSelfHp = "G";	//提高自身hp
	public const string AddSelfDef = "H";	//提高自身护甲
	public const string ReduceEnemyDef = "I";	//降低敌方护甲
	public const string AddSelfSpeed = "J";	//提高自身速度
	public const string ReduceEnemySpeed = "K";	//降低敌方速度
	public const string PercentNum = "L";	//修改施放百分比
	public const string AddSelfSunder = "M";	//提高自身破甲
	public const string NoMiss = "N";	//必中
	public const string AddSelfHit = "O";	//提高自身命中率
	public const string AddSelfMiss = "P";	//提高自身闪避率
	public const string ReduceEnemyMiss = "Q";	//降低对方闪避率
	public const string RandomNum = "R";	//概率施放技能
	public const string AppointKind = "S";	//指定技能目标类型
	public const string AdditionalDamage = "T";	//额外伤害
	public const string AddSelfControl = "U";	//提高自身控制概率
	public const string AddSelfDamageReduction = "V";	//降低自身伤害
	public const string AddSelfEnergy = "W";	//提高/降低自身能量
	public const string CritHurted = "X";	//伤害目标为暴击后的目标
	public const string Loop = "Y";	//施放回合数
	public const string Vertigo = "Z";	//眩晕
	public const string Frozen = "AA";	//冰冻
	public const string Petrifaction = "BB";	//石化
	public const string Silent = "CC";	//沉默
	public const string EnemyDeadAddSelf = "DD";	//目标死亡增加自身血量
	public const string SelfDeadAddSelf = "EE";	//自身死亡增加自身血量
	public const string SelfDeadBomb = "FF";	//自身死亡对敌方攻击
	public const string SelfDeadAdd = "GG";	//自身死亡增加自身属性
	public const string AttRecoverSelfHp = "II";	//从攻击中回复自身血量
	public const string AppointHpAdd = "JJ";	//指定目标血量累计
	public const string UnderAttackAdd = "KK";	//目标受击时
	public const string Counterattack = "LL";	//反弹
	public const string AttMissAdd = "NN";	//敌人miss自己
	public const string HpHighEnergyAdd = "RR";	//目标血量高自身回复能量值
	public const string AppointRoundAdd = "TT";	//自己释放技能超过x个回合
	public const string DelaySign = "UU";	//下回合施放
	public const string ReLifeHp = "VV";	//死亡回复生命值
	public const string AddActivityDamage = "WW";	//增加指定位置伤害
	public const string ReduceActivityDamage = "XX";	//减少指定位置伤害
	public const string FirstAttCamp = "ZZ";	//优先攻击指定阵营
	public const string FirstAttHp = "AB";	//优先攻击最少hp
	public const string FrontRow = "AC";	//伤害前排
	public const string BackRow = "AD";	//伤害后排
	public const string StandFrontAdd = "AE";	//召唤时前排状态
	public const string StandBackAdd = "AF";	//召唤时后排状态
	public const string Poisoning = "AI";	//中毒
	public const string Burning = "AJ";	//灼烧
	public const string Blood = "AK";	//流血
	public const string CritAdd = "AL";	//必暴击
	public const string ReduceSelfEnergy = "AO";	//降低自身能量值

	/// <summary>
	/// Att is the plain damage code and becomes type "j_A"; the lowercase values equal the
	/// one-letter stat codes that selectValue switches on, though groupSkill writes those prefixes
	/// as literals.
	/// </summary>
	public const string Att = "A";	//伤害
	public const string A = "a";
	public const string B = "b";
	public const string C = "c";
	public const string D = "d";
	public const string E = "e";
	public const string F = "f";
	public const string G = "g";
	public const string H = "h";
	public const string I = "i";
	public const string J = "j";
	public const string K = "k";
	public const string L = "l";
	public const string M = "m";
	public const string N = "n";
	public const string O = "o";
	public const string P = "p";
	public const string Q = "q";

    
	/// <summary>
	/// Maps an effect code to the tag copied into stateBuff.whichControl. Several codes share a tag
	/// (G, F and II all give "d_Up"), and a code with no entry, such as AddSelfCritDamage, leaves
	/// whichControl unset. The dictionary is static and mutable, so any change is seen by every
	/// later skillSet call.
	/// </summary>
	public static Dictionary<string, string> controlIndex = new Dictionary<string, string> { 
		{AddSelfDamage,"a_Up"},
		{ReduceEnemyDamage,"a_Down"},
		{AddSelfCrit,"b_Up"},
		{ReduceEnemyCrit,"b_Down"},
		{ReduceEnemyDef,"f_Down"},
		{ReduceEnemySpeed,"g_Down"},
		{ReduceEnemyMiss,"i_Down"},
		{Vertigo,"n_Vertigo"},
		{Frozen,"n_Frozen"},
		{Petrifaction,"n_Petrifaction"},
		{Silent,"p_Silent"},
		{Poisoning,"j_Poisoning"},
		{Burning,"j_Burning"},
		{Blood,"j_Blood"},
		{AdditionalDamage,"j_AdditionalDamage"},
		{AddSelfDamageHp,"d_Up"},
		{AddSelfHp,"d_Up"},
		{AttRecoverSelfHp,"d_Up"},
		{AddSelfDef,"f_Up"},
		{AddSelfSpeed,"g_Up"},
		{AddSelfMiss,"i_Up"}
	};

	//把技能拆分
	public static AllSkill[] groupSkill(string skill) {
		// A null skill string yields null rather than an empty array, so the result must be
		// checked before indexing.
		if (skill == null) {
			return null;
		}
		// Maps group index to its code/value pairs; the index is also the position in the returned
		// array.
		Dictionary<int,Dictionary<string,int>> skills = new Dictionary<int, Dictionary<string, int>>();
		// '/' separates groups, '&' separates entries inside a group and '=' separates a code from
		// its integer value; an empty string still gives one group holding the key "" with value
		// 0.
		string[] group = skill.Split ('/');
		for (int j = 0;j<group.Length;j++) {
			Dictionary<string,int> skillGroup = new Dictionary<string,int> ();
			string[] skills1 = group[j].Split ('&');
			for (int i = 0; i< skills1.Length;i++){
				string[] skills2 = skills1[i].Split ('=');
				// A code with no '=' counts as value 0, which is all a flag code such as N or AC
				// needs; a value that is not an integer makes int.Parse throw FormatException.
				if(skills2.Length>1){
					// Dictionary.Add throws ArgumentException if the same code appears twice
					// within one group; the same code in different groups is fine.
					skillGroup.Add(skills2[0], int.Parse(skills2[1]));
				}else{
					skillGroup.Add(skills2[0], 0);
				}
			}
			skills.Add (j, skillGroup);
		}

		// Each record gets its own num dictionary before any group is processed, because the
		// second pass adds to num for every effect code it meets.
		AllSkill[] allSkillGroup = new AllSkill[skills.Count];
		for (int i = 0; i < allSkillGroup.Length; i++) {
			allSkillGroup[i] = new AllSkill();
			allSkillGroup[i].num= new Dictionary<string, int>();
		}
		foreach (int index in skills.Keys) {
			// Defaults for a group that omits a code: percent 0 means no chance roll, loop -1
			// marks an instant effect that skillSet folds into totals, createNum -1 means
			// unlimited uses, and kill 0 means no random target pick.
			int percent = 0,loop = -1,createNum = -1,kill = 0;
			bool front = false,back = false,nomiss = false,delaySign =false;
			int hurtKind = 0;
			int reLifeHp = 0;
			int firstCamp = 0;
			bool enemyDeadAdd = false,myDeadAdd = false,selfDeadAdd = false,selfDeadBomb = false;
			int appointHp = 0;
			int appointRound = 0;
			bool underAttack = false,critHurted = false,attmiss = false,hpHighEnergy = false;
			bool firstHp =false,frontadd=false,backadd=false,critAdd=false;
			// First pass reads only the modifier and trigger codes into locals; effect codes fall
			// through this switch and are handled by the second pass.
			foreach (string key in skills[index].Keys) {
				switch (key) {
				case PercentNum:
					percent = skills [index][key];
					break;
				case Loop:
					loop = skills [index][key];
					break;
				case RandomNum:
					kill = skills [index][key];
					break;
				case FrontRow:
					front = true;
					break;
				case BackRow:
					back = true;
					break;
				case NoMiss:
					nomiss = true;
					break;
				case AppointKind:
					hurtKind = skills [index][key];
					break;
				case EnemyDeadAddSelf:
					enemyDeadAdd = true;
					break;
				case SelfDeadAddSelf:
					myDeadAdd = true;
					break;
				case SelfDeadBomb:
					selfDeadBomb = true;
					break;
				case SelfDeadAdd:
					selfDeadAdd = true;
					break;
				case AppointHpAdd:
					// A JJ group gets createNum 1; skillSet decrements it to 0 and stores the
					// record back into the hero's table, after which any call that reaches this
					// group returns early.
					createNum = 1;
					appointHp = skills [index][key];
					break;
				case UnderAttackAdd:
					underAttack = true;
					break;
				case CritHurted:
					critHurted = true;
					break;
				case AttMissAdd:
					attmiss = true;
					break;
				case HpHighEnergyAdd:
					hpHighEnergy = true;
					break;
				case AppointRoundAdd:
					appointRound = skills[index][key];
					break;
				case DelaySign:
					delaySign = true;
					break;
				case ReLifeHp:
					reLifeHp = skills [index][key];
					break;
				case FirstAttCamp:
					firstCamp = skills [index][key];
					break;
				case FirstAttHp:
					firstHp = true;
					break;
				case StandFrontAdd:
					frontadd = true;
					break;
				case StandBackAdd:
					backadd = true;
					break;
				case CritAdd:
					critAdd = true;
					break;
				}
			}
			// The parsed modifiers are copied onto the record before the effect pass, which may
			// still override loop (Counterattack sets -2).
			allSkillGroup [index].createNum = createNum;
			allSkillGroup [index].loop = loop;
			allSkillGroup [index].percent = percent;

			allSkillGroup [index].kill =kill;
			allSkillGroup [index].front = front;
			allSkillGroup [index].back = back;
			allSkillGroup [index].nomiss = nomiss;
			allSkillGroup [index].enemyDeadAdd = enemyDeadAdd;
			allSkillGroup [index].myDeadAdd = myDeadAdd;
			allSkillGroup [index].selfDeadAdd = selfDeadAdd;
			allSkillGroup [index].selfDeadBomb = selfDeadBomb;
			allSkillGroup [index].appointHp = appointHp;
			allSkillGroup [index].underAttack = underAttack;
			allSkillGroup [index].critHurted = critHurted;
			allSkillGroup [index].attmiss = attmiss;
			allSkillGroup [index].hpHighEnergy = hpHighEnergy;
			allSkillGroup [index].appointRound = appointRound;
			allSkillGroup [index].delaySign = delaySign;
			allSkillGroup [index].reLifeHp = reLifeHp;
			allSkillGroup [index].firstCamp = firstCamp;
			allSkillGroup [index].appointKind = hurtKind;
			allSkillGroup [index].firstHp = firstHp;
			allSkillGroup [index].frontadd = frontadd;
			allSkillGroup [index].backadd = backadd;
			allSkillGroup [index].critAdd = critAdd;

			// Second pass turns each effect code into a type (stat letter, '_', code), an
			// algorithm and a target side. If a group holds several effect codes, type, algorithm,
			// isBaseAdd, myself and whichControl keep the values of the last one enumerated, while
			// num keeps one entry per type.
			foreach (string key in skills[index].Keys) {
				switch (key) {
				case AddSelfSunder:
					// num is keyed by the full type string, here "q_M", which is how skillSet
					// reads the value back with s.num[s.type].
					allSkillGroup [index].type = "q_"+key;
					allSkillGroup [index].algorithm = "+";
					// isBaseAdd true makes skillSet use the number as a flat amount; false makes
					// it a percentage of the matching stat.
					allSkillGroup [index].isBaseAdd = true;
					allSkillGroup [index].myself = true;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case AddSelfDamage:
					allSkillGroup [index].type = "a_"+key;
					allSkillGroup [index].algorithm = "+";
					allSkillGroup [index].isBaseAdd = true;
					allSkillGroup [index].myself = true;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case ReduceEnemyDamage:
					allSkillGroup [index].type = "a_"+key;
					allSkillGroup [index].algorithm = "-";
					allSkillGroup [index].isBaseAdd = false;
					allSkillGroup [index].myself = false;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case AddSelfCrit:
					allSkillGroup [index].type = "b_"+key;
					allSkillGroup [index].algorithm = "+";
					allSkillGroup [index].isBaseAdd = true;
					allSkillGroup [index].myself = true;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case ReduceEnemyCrit:
					allSkillGroup [index].type = "b_"+key;
					allSkillGroup [index].algorithm = "-";
					allSkillGroup [index].isBaseAdd = true;
					allSkillGroup [index].myself = false;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case AddSelfCritDamage:
					allSkillGroup [index].type = "c_"+key;
					allSkillGroup [index].algorithm = "+";
					allSkillGroup [index].isBaseAdd = true;
					allSkillGroup [index].myself = true;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case AddSelfDamageHp:
					allSkillGroup [index].type = "d_"+key;
					allSkillGroup [index].algorithm = "+";
					allSkillGroup [index].isBaseAdd = false;
					allSkillGroup [index].myself = true;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case AddSelfHp:
					allSkillGroup [index].type = "d_"+key;
					allSkillGroup [index].algorithm = "+";
					allSkillGroup [index].isBaseAdd = false;
					allSkillGroup [index].myself = true;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case AddSelfDef:
					allSkillGroup [index].type = "f_"+key;
					allSkillGroup [index].algorithm = "+";
					allSkillGroup [index].isBaseAdd = false;
					allSkillGroup [index].myself = true;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case ReduceEnemyDef:
					allSkillGroup [index].type = "f_"+key;
					allSkillGroup [index].algorithm = "-";
					allSkillGroup [index].isBaseAdd = false;
					allSkillGroup [index].myself = false;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case AddSelfSpeed:
					allSkillGroup [index].type = "g_"+key;
					allSkillGroup [index].algorithm = "+";
					allSkillGroup [index].isBaseAdd = true;
					allSkillGroup [index].myself = true;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case ReduceEnemySpeed:
					allSkillGroup [index].type = "g_"+key;
					allSkillGroup [index].algorithm = "-";
					allSkillGroup [index].isBaseAdd = true;
					allSkillGroup [index].myself = false;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case AddSelfHit:
					allSkillGroup [index].type = "h_"+key;
					allSkillGroup [index].algorithm = "+";
					allSkillGroup [index].isBaseAdd = true;
					allSkillGroup [index].myself = true;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case AddSelfMiss:
					allSkillGroup [index].type = "i_"+key;
					allSkillGroup [index].algorithm = "+";
					allSkillGroup [index].isBaseAdd = true;
					allSkillGroup [index].myself = true;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case ReduceEnemyMiss:
					allSkillGroup [index].type = "i_"+key;
					allSkillGroup [index].algorithm = "-";
					allSkillGroup [index].isBaseAdd = true;
					allSkillGroup [index].myself =  false;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case AddSelfControl:
					allSkillGroup [index].type = "k_"+key;
					allSkillGroup [index].algorithm = "+";
					allSkillGroup [index].isBaseAdd = true;
					allSkillGroup [index].myself =  true;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case AddSelfDamageReduction:
					allSkillGroup [index].type = "l_"+key;
					allSkillGroup [index].algorithm = "+";
					allSkillGroup [index].isBaseAdd = true;
					allSkillGroup [index].myself =  true;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case AddSelfEnergy:
					allSkillGroup [index].type = "m_"+key;
					allSkillGroup [index].algorithm = "+";
					allSkillGroup [index].isBaseAdd = true;
					allSkillGroup [index].myself = true;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case ReduceSelfEnergy:
					allSkillGroup [index].type = "m_"+key;
					allSkillGroup [index].algorithm = "-";
					allSkillGroup [index].isBaseAdd = true;
					allSkillGroup [index].myself = false;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				// The three hard-control codes share stat letter n, so their states all write to
				// Hero.Control when applied through selectValue; only whichControl tells them
				// apart.
				case Vertigo:
				case Frozen:
				case Petrifaction:
					allSkillGroup [index].type = "n_"+key;
					allSkillGroup [index].algorithm = "+";
					allSkillGroup [index].isBaseAdd = true;
					allSkillGroup [index].myself = false;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case Silent:
					allSkillGroup [index].type = "p_"+key;
					allSkillGroup [index].algorithm = "+";
					allSkillGroup [index].isBaseAdd = true;
					allSkillGroup [index].myself = false;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case Poisoning:
				case Burning:
				case Blood:
				case AdditionalDamage:
					// These damage-over-time codes use "*", which in skillSet scales the
					// attacker's LoopHurt stat by num percent whichever side they target.
					allSkillGroup [index].type = "j_"+key;
					allSkillGroup [index].algorithm = "*";
					allSkillGroup [index].isBaseAdd = false;
					allSkillGroup [index].myself = false;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case AttRecoverSelfHp:
					allSkillGroup [index].type = "d_"+key;
					allSkillGroup [index].algorithm = "+";
					allSkillGroup [index].isBaseAdd = false;
					allSkillGroup [index].myself = true;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case Counterattack:
					allSkillGroup [index].type = "j_"+key;
					allSkillGroup [index].algorithm = "*";
					// loop -2 keeps the resulting state out of the instant totals in skillSet,
					// since only loop -1 is folded there; it overrides any Y value in the group.
					allSkillGroup [index].loop = -2;
					allSkillGroup [index].isBaseAdd = false;
					allSkillGroup [index].myself = false;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case AddActivityDamage:
					allSkillGroup [index].type = "o_"+key;
					allSkillGroup [index].algorithm = "+";
					allSkillGroup [index].isBaseAdd = true;
					allSkillGroup [index].myself = true;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				case ReduceActivityDamage:
					allSkillGroup [index].type = "o_"+key;
					allSkillGroup [index].algorithm = "-";
					allSkillGroup [index].isBaseAdd = true;
					allSkillGroup [index].myself = true;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				// Plain damage targets the enemy side with "*", so A=120 with the attacker's
				// LoopHurt[1] at 300 gives 360 before camp, crit and miss adjustments.
				case Att:
					allSkillGroup [index].type = "j_"+key;
					allSkillGroup [index].algorithm = "*";
					allSkillGroup [index].isBaseAdd = false;
					allSkillGroup [index].myself = false;
					allSkillGroup [index].num.Add (allSkillGroup [index].type, skills [index] [key]);
					allSkillGroup [index].whichControl = key;
					break;
				}
			}
		}
		// Index i of the result corresponds to the i-th '/' group of the input string.
		return allSkillGroup;
	}
		
	//技能参数设置
	public static SkillReturn skillSet(string skey,Hero att,List<GameObject> heroList,Dictionary<string,AllSkill[]> heroskill,string pointEffect = null,List<int> hurtActivity = null, int fightLoop = 0)
	{
		// Skillr.state is the only member filled on the early returns; the four result
		// dictionaries are created only once the damage phase is reached, so they stay null when
		// the method returns before that.
		SkillReturn Skillr = new SkillReturn();
		List<GameObject> all = null;
		Dictionary<string,AllSkill> findOne = new Dictionary<string, AllSkill> ();
		bool noMissAttack = false;
		if (heroList != null) {
			// Heroes are ordered by Activity, so every all.First(...) below returns the
			// lowest-numbered matching position.
			all = heroList.OrderBy(hero => hero.GetComponent<Hero>().Activity).ToList();
		} else {
			// Without a hero list the attacker alone stands in it, so its effects on itself resolve.
			all = new List<GameObject> { att.gameObject };
		}
		Skillr.state = new List<stateBuff> ();
		Dictionary<bool,List<int>> hurtId = new Dictionary<bool, List<int>> ();
		// skey lists the wanted skill names separated by '|'; each is matched as a substring of
		// the table keys, so "skill" also matches any key that contains it.
		string[] keys = skey.Split ('|');
		bool renewCtl = false;
		// Every heroskill entry is tested; it is processed against the first skey part it
		// contains, and keyIndex remembers which part for the target-sharing rule below.
		foreach (string selectS in heroskill.Keys) {
			string skillName = null;
			bool skipThisKey = false;
			int keyIndex = 0;
			for(int m = 0;m<keys.Length;m++){
				if (selectS.Contains (keys [m])) {
					keyIndex = m;
					skillName = selectS;
					break;
				}
			}
			if (skillName != null) {
				// A null group array ends the whole call at once, skipping both the write-back of
				// used-up groups and the damage phase.
				if (heroskill [skillName] == null) {
					return Skillr;
				}
				for (int i = 0; i < heroskill[skillName].Length; i++){
					AllSkill s = heroskill [skillName] [i];
					// For trigger calls, pointEffect names the condition; a group lacking the
					// matching flag stops this entry at that group, while groups before it have
					// already produced their states.
					switch (pointEffect) {
					case EnemyDeadAddSelf:
						if(!s.enemyDeadAdd){
							skipThisKey = true;
						}
						break;
					case SelfDeadAddSelf:
						if(!s.myDeadAdd){
							skipThisKey = true;
						}
						break;
					case SelfDeadBomb:
						if(!s.selfDeadBomb){
							skipThisKey = true;
						}
						break;
					case SelfDeadAdd:
						if(!s.selfDeadAdd){
							skipThisKey = true;
						}
						break;
					case AppointHpAdd:
						// Continue only when HP is at or below appointHp percent of MaxHP: with
						// appointHp 30 and MaxHP 1000 the threshold is 300, so HP 400 skips and HP
						// 250 proceeds.
						if(s.appointHp*att.MaxHP/100 < att.HP){
							skipThisKey = true;
						}
						break;
					case AppointRoundAdd:
						// Continue only while fightLoop has not passed appointRound; appointRound
						// 3 lets rounds up to 3 through and skips from round 4.
						if(s.appointRound<fightLoop){
							skipThisKey = true;
						}
						break;
					}
					// break leaves the group loop, and the check after that loop moves on to the
					// next heroskill entry.
					if (skipThisKey) {
						break;
					}
					// createNum 0 marks a spent limited group and ends the whole call, not just
					// this entry. A positive count is decremented and remembered under
					// "name+index" so it can be written back after the loop.
					if (s.createNum == 0) {
						return Skillr;
					}else if (s.createNum > 0) {
						s.createNum -- ;
						findOne.Add (skillName + "+" + i, s);
					}

					List<GameObject> other = new List<GameObject>();

					List<int> actArr = new List<int>();
					List<int> targets = new List<int>();
					// myself selects living heroes on the attacker's own side, otherwise living
					// heroes on the other side; both branches require HP above 0.
					if (s.myself) {
						if(att.GetComponent<Hero>().Activity < 7){
							for (int m = 0; m < all.Count; m++) {
								if(all[m].GetComponent<Hero>().Activity < 7 && all[m].GetComponent<Hero>().HP >0){
									other.Add(all[m]);
								}
							}
						}else{
							for (int m = 0; m < all.Count; m++) {
								if(all[m].GetComponent<Hero>().Activity >= 7 && all[m].GetComponent<Hero>().HP >0){
									other.Add(all[m]);
								}
							}
						}
					} else {
						if(att.GetComponent<Hero>().Activity >= 7){
							for (int m = 0; m < all.Count; m++) {
								if(all[m].GetComponent<Hero>().Activity < 7 && all[m].GetComponent<Hero>().HP >0){
									other.Add(all[m]);
								}
							}
						}else{
							for (int m = 0; m < all.Count; m++) {
								if(all[m].GetComponent<Hero>().Activity >= 7 && all[m].GetComponent<Hero>().HP >0){
									other.Add(all[m]);
								}
							}
						}
					}
					// Row tests use the offset within a side: Activity minus 0 below 7, or minus 6
					// otherwise, with offsets up to 2 counted as front row. Activity 8 gives
					// offset 2 (front), Activity 9 gives 3 (back).
					if (s.front) {
						for(int m = 0;m<other.Count;m++){
							int jNum = other[m].GetComponent<Hero>().Activity<7?0:6;

							if(other[m].GetComponent<Hero>().Activity - jNum <=2){
								//所有前排的位置都在这个集合
								actArr.Add(other[m].GetComponent<Hero>().Activity);
							}
						}
						// With no living front-row candidate, the back row is used instead and the
						// pick count becomes 4; the back-row branch below mirrors this with a
						// count of 2.
						if(actArr.Count == 0){
							s.kill = 4;
							for(int m = 0;m<other.Count;m++){
								int jNum = other[m].GetComponent<Hero>().Activity<7?0:6;
								if (other[m].GetComponent<Hero>().Activity - jNum > 2) {
									actArr.Add (other [m].GetComponent<Hero> ().Activity);
								}
							}
						}
					} else if (s.back) {
						for(int m = 0;m<other.Count;m++){

							int jNum = other[m].GetComponent<Hero>().Activity<7?0:6;
							if (other[m].GetComponent<Hero>().Activity - jNum > 2) {
								//所有后排的位置都在这个集合
								actArr.Add(other[m].GetComponent<Hero>().Activity);
							}
						}
						if(actArr.Count == 0){
							s.kill = 2;
							for(int m = 0;m<other.Count;m++){
								int jNum = other[m].GetComponent<Hero>().Activity<7?0:6;
								if (other[m].GetComponent<Hero>().Activity - jNum <=2) {
									actArr.Add (other [m].GetComponent<Hero> ().Activity);
								}
							}
						}
					} else if (s.firstCamp != 0) {
						for(int m = 0;m<other.Count;m++){
							if (other[m].GetComponent<Hero>().m_camp == s.firstCamp) {
								actArr.Add(other[m].GetComponent<Hero>().Activity);
							}
						}
						if (actArr.Count == 0) {
							for(int m = 0;m<other.Count;m++){
								actArr.Add(other[m].GetComponent<Hero>().Activity);
							}
						}
					} else if (s.firstHp) {
						// Lowest-HP targeting picks exactly one hero. HPs 500, 200, 800 sort to
						// 800, 500, 200, and the pick loop takes the last entry, the 200 HP hero.
						s.kill = 1;
						// Highest HP first, since the pick below takes actArr from the end.
						List<GameObject> sortHero = other.OrderByDescending(hero => hero.GetComponent<Hero>().HP).ToList();
						for (int k = 0; k<sortHero.Count;k++){
							actArr.Add(sortHero[k].GetComponent<Hero>().Activity);
						}
					} else {
						for(int m = 0;m<other.Count;m++){
							actArr.Add(other[m].GetComponent<Hero>().Activity);
						}
					}
					// noMissAttack stays set once any processed group has N, so every hit in this
					// call then uses a zero miss threshold.
					if (s.nomiss) {
						noMissAttack = s.nomiss;
					}

					// With a pick count, up to kill positions are drawn from actArr without
					// repeats; fewer are taken when actArr runs out, and none when it is empty.
					int kill = s.kill;
					int appAct = 0;
					if (kill != 0) {
						int maxd = actArr.Count - 1;
						for (int m = maxd; m >= 0; m--) {
							if (kill > 0 && actArr.Count > 0) {
								// m and actArr.Count both drop by one per pick, so actArr[m] is
								// always the current last element.
								if (s.firstHp) {
									int picked = actArr[m];
									targets.Add(picked);
									actArr.Remove(picked);
								} else {
									// The int overload of Random.Range excludes the upper bound,
									// so any remaining index can be chosen.
									int random = UnityEngine.Random.Range(0,actArr.Count);
									appAct = actArr[random];
									targets.Add(appAct);
									actArr.Remove(appAct);
								}
								kill --;
							}else{
								break;
							}
						}
					} else if (s.type!=null){
						// With no pick count, a default target is chosen only when this side has
						// no list yet; otherwise targets stays empty and the existing list is
						// reused below.
						if (!hurtId.ContainsKey(s.myself)) {
							if (s.myself) {
								// A self effect without a pick lands on the attacker.
								targets.Add(att.Activity);
							} else if (hurtActivity != null) {
								// Caller-supplied positions are kept only if still alive;
								// all.First throws if a supplied position has no hero in the list.
								for (int h = 0; h < hurtActivity.Count; h++) {
									Hero otherHero = all.First(hero => hero.GetComponent<Hero>().Activity == hurtActivity[h]).GetComponent<Hero>();
									if (otherHero.HP > 0) {
										targets.Add (otherHero.Activity);
									}
								}
								// If every supplied position is dead, only this group is skipped
								// and later groups still run.
								if (targets.Count == 0) {
									continue;
								}
							} else {
								// Otherwise the target is the lowest-numbered living hero on the
								// opposing side, and nothing is added if that side has none left.
								if (att.GetComponent<Hero>().Activity < 7) {
									int number = 0;
									for (int m = 0; m < all.Count; m++) {
										if (all [m].GetComponent<Hero> ().Activity > 6 && all [m].GetComponent<Hero> ().HP > 0) {
											number ++;
										}
									}
									if (number >0) {
										targets.Add(all.First(hero => hero.GetComponent<Hero>().Activity > 6 && hero.GetComponent<Hero>().HP > 0).GetComponent<Hero>().Activity);
									}
								} else {
									int number = 0;
									for (int m = 0; m < all.Count; m++) {
										if (all [m].GetComponent<Hero> ().Activity < 7 && all [m].GetComponent<Hero> ().HP > 0) {
											number ++;
										}
									}
									if (number >0) {
										targets.Add(all.First(hero => hero.GetComponent<Hero>().Activity < 7 && hero.GetComponent<Hero>().HP > 0).GetComponent<Hero>().Activity);
									}
								}
							}
						}
					}
					//给受击人增加技能状态
					if (hurtId.ContainsKey(s.myself)) {
						// hurtId holds one target list per side (the key is myself), and states
						// are applied to that list rather than to targets. Only when the matched
						// key is "skill" can a later group replace it with its own non-empty pick.
						// Example: group 0 hits [8] and group 1 picks [9,10]. Under "skill", group
						// 1's states go to 9 and 10; under any other key they go to 8.
						if(hurtId[s.myself] != targets && keys[keyIndex] == "skill"){
							if(targets.Count == 0){
								targets = hurtId[s.myself];
							}else{
								hurtId[s.myself] = targets;
							}
						}
						
					}else{
						// The first group for a side fixes that side's list, even when it is
						// empty.
						hurtId.Add(s.myself,targets);
					}

					// Groups without an effect type only shape targeting and add no states.
					if (s.type != null) {
						for (int t = 0; t < hurtId[s.myself].Count; t++) {
							// j is the side offset, 0 or 6, used by the row filters below.
							int j  = all.First(hero => hero.GetComponent<Hero>().Activity == hurtId[s.myself][t]).GetComponent<Hero>().Activity<7?0:6;
							// Per-target filters: appointKind must equal m_kind, backadd keeps
							// only back-row targets, frontadd only front-row ones, and attmiss
							// only targets whose attMiss flag is set.
							if (s.appointKind != 0 && all.First(hero => hero.GetComponent<Hero>().Activity == hurtId[s.myself][t]).GetComponent<Hero>().m_kind != s.appointKind) {
								continue;
							}
							if (s.backadd && all.First(hero => hero.GetComponent<Hero>().Activity == hurtId[s.myself][t]).GetComponent<Hero>().Activity - j <= 2) {
								continue;
							}
							if (s.frontadd && all.First(hero => hero.GetComponent<Hero>().Activity == hurtId[s.myself][t]).GetComponent<Hero>().Activity - j > 2 ) {
								continue;
							}
							if(s.attmiss && !all.First(hero => hero.GetComponent<Hero>().Activity == hurtId[s.myself][t]).GetComponent<Hero>().attMiss ){
								continue;
							}
							stateBuff state = new stateBuff();
							// Only the stat letter is kept ("d_G" becomes "d"); this letter later
							// drives selectValue and the folding into totals.
							state.type = s.type.Split ('_')[0];
							state.activity = hurtId[s.myself][t];
							state.loop = s.loop;
							//control/abnormal state rate 
							if (s.percent != 0) {
								// percent 0 applies unconditionally. A negative percent applies
								// only when renewCtl is true, meaning the most recent state to
								// reach this check in this call passed it. renewCtl starts false,
								// so a negative percent with nothing before it never applies.
								if (s.percent < 0) {
									if(!renewCtl){
										continue;
									}
								}else if (UnityEngine.Random.Range (1, 100) > s.percent - all.First(hero => hero.GetComponent<Hero>().Activity == hurtId[s.myself][t]).GetComponent<Hero>().FreeControl[1]) {
									// A positive percent rolls 1 to 99 against percent minus the
									// target's FreeControl[1]; percent 60 with FreeControl[1] 10
									// succeeds on rolls up to 50. A failure clears renewCtl, so
									// chained negative-percent states drop too.
									renewCtl = false;
									continue;
								}
							}
							// This is set before the camp filter, so a target dropped by that
							// filter still counts as a success for chaining.
							renewCtl = true;
							if (s.firstCamp != 0) {
								if(all.First(hero => hero.GetComponent<Hero>().Activity == hurtId[s.myself][t]).GetComponent<Hero>().m_camp != s.firstCamp){
									continue;
								}
							}
							// whichControl is copied only for codes listed in controlIndex.
							if (controlIndex.ContainsKey (s.whichControl)) {
								state.whichControl = controlIndex [s.whichControl];
							}
							// '+' and '-' use num as a flat amount when isBaseAdd is true, or as a
							// percentage of the chosen stat's [1] entry when false, with '-'
							// negating the result; '*' always takes the percentage from the
							// attacker.
							switch (s.algorithm) {
							case "+":
								//对自己的增益百分比
								if (!s.isBaseAdd) {
									if(s.myself){
										// Percent of own stat: AddSelfHp with G=10 and Health[1]
										// 2000 gives 2000*10/100 = 200, using integer division.
										state.damage = selectValue (s.type.Split('_')[0],att,null)[1]*s.num [s.type]/100;
									}else{
										// For percent states on the other side, the stat is read
										// from each target in turn.
										state.damage = selectValue (s.type.Split('_')[0],all.First(hero => hero.GetComponent<Hero>().Activity == hurtId[s.myself][t]).GetComponent<Hero>(),null)[1]*s.num [s.type]/100;	
									}
								} 
								//状态持续的数值
								else {
									state.damage = s.num [s.type];
								}
								break;
							case "-":
								//对敌方的增益百分比
								if (!s.isBaseAdd) {
									if(s.myself){
										state.damage = -selectValue (s.type.Split('_')[0],att,null)[1]*s.num [s.type]/100;
									}else{
										// ReduceEnemyDamage with B=25 on a target whose Attract[1]
										// is 400 gives -(400*25/100) = -100.
										state.damage = -selectValue (s.type.Split('_')[0],all.First(hero => hero.GetComponent<Hero>().Activity == hurtId[s.myself][t]).GetComponent<Hero>(),null)[1]*s.num [s.type]/100;	
									}
								} else {
									// Flat reductions simply negate num, so K=20 gives -20.
									state.damage = -s.num [s.type] ;
								}
								break;
							case "*":
								//针对敌方或自己的状态叠加量，暂时用在反弹,可以对自己使用持续伤血的单位状态，例如毒伤
								state.damage = selectValue (s.type.Split('_')[0],att,null)[1]*s.num [s.type]/100;
								break;
							}
							Skillr.state.Add (state);
						}
					}
				}
				if (skipThisKey){
					continue;
				}
			}

		}

		//替换英雄剩余的技能状态
		foreach (string key in findOne.Keys) {
			// Each "name+index" key is split on '+' to find the array slot. The stored record
			// replaces that slot, and the entry is re-added before the table is assigned to
			// att.m_passiveskill, which keeps the decremented createNum.
			string[] keyParts = key.Split ('+');
			AllSkill[] groupSkills = heroskill [keyParts [0]];
			int groupIndex = int.Parse (keyParts [1]);
			groupSkills[groupIndex] = findOne [key];
			heroskill.Remove (keyParts[0]);
			heroskill.Add (keyParts [0], groupSkills);
			att.m_passiveskill = heroskill;
		}

		// Without a hero list no damage is resolved; only the states and the write-back take
		// effect, and the total dictionaries stay null.
		if (heroList == null) {
			return Skillr;
		}

		//伤血状态作用在所有人，被击者血掉完，只计算一次
		//如果这名英雄受到了有伤血的状态且不是全利用（P）技能受到的状态，那么全体包括死亡的都不受伤血。不减去状态里面的值
		bool canAllAttract = false;
		// If any state has letter j, the skill already deals its own damage, so no basic attack is
		// added below.
		for (int i = 0;i<Skillr.state.Count;i++) {
			if (Skillr.state [i].type.Contains ("j")) {
				canAllAttract = true;
				break;
			}
		}
		// When no group reached targeting and skey contains "A" as a substring, one basic hit of
		// att.Attract[1] goes to the lowest-numbered living enemy.
		if (hurtId.Count == 0 && att != null) {
			if (skey.Contains ("A")) {
				if (att.GetComponent<Hero>().Activity < 7) {
					int number = 0;
					for (int m = 0; m < all.Count; m++) {
						if (all [m].GetComponent<Hero> ().Activity > 6 && all [m].GetComponent<Hero> ().HP > 0) {
							number ++;
						}
					}
					if (number >0) {
						stateBuff basicAttack = new stateBuff ();
						basicAttack.activity = (all.First(hero => hero.GetComponent<Hero>().Activity > 6 && hero.GetComponent<Hero>().HP > 0).GetComponent<Hero>().Activity);
						basicAttack.damage = att.Attract [1];
						basicAttack.type = "j";
						Skillr.state.Add (basicAttack);
					}
				} else {
					int number = 0;
					for (int m = 0; m < all.Count; m++) {
						if (all [m].GetComponent<Hero> ().Activity < 7 && all [m].GetComponent<Hero> ().HP > 0) {
							number ++;
						}
					}
					if (number >0) {
						stateBuff basicAttack = new stateBuff ();
						basicAttack.activity = (all.First(hero => hero.GetComponent<Hero>().Activity < 7 && hero.GetComponent<Hero>().HP > 0).GetComponent<Hero>().Activity);
						basicAttack.damage = att.Attract [1];
						basicAttack.type = "j";
						Skillr.state.Add (basicAttack);
					}
				}
			}
		} else if (hurtId.Count != 0 && att != null && !canAllAttract) {
			if (skey.Contains ("A")) {
				// When targets exist but there is no j state, each enemy-side target gets a basic
				// hit of att.Attract[1].
				foreach (bool isSelf in hurtId.Keys) {
					if (!isSelf) {
						for (int i = 0; i < hurtId[isSelf].Count; i++) {
							stateBuff basicAttack = new stateBuff ();
							basicAttack.activity = (hurtId [isSelf] [i]);
							basicAttack.damage = att.Attract [1];
							basicAttack.type = "j";
							Skillr.state.Add (basicAttack);
						}
					} else {
						// For a self-side list, one basic hit goes to the first hero in Activity
						// order at or above attId: 7 for an attacker below 7, and 1 otherwise.
						// This pick does not check HP.
						int attId = att.GetComponent<Hero>().Activity > 6?1:7;
						stateBuff basicAttack = new stateBuff ();
						basicAttack.activity = (all.First(hero => hero.GetComponent<Hero>().Activity >= attId).GetComponent<Hero>().Activity);
						basicAttack.damage = att.Attract [1];
						basicAttack.type = "j";
						Skillr.state.Add (basicAttack);
					}
				}

			}
		}
		// The result dictionaries are keyed by position and created only here, after every early
		// return.
		Skillr.isReturnAtt = new Dictionary<int, attDescribe>();
		Skillr.hurtActivity = new Dictionary<int, int>();
		Skillr.healthActivity = new Dictionary<int, int>();
		Skillr.energyActivity = new Dictionary<int, int>();
		// The loop walks backwards because instant states are removed while iterating.
		for (int i = Skillr.state.Count - 1; i >=0; i--) {
			//计算概率伤血类受阵营影响
			if (Skillr.state [i].type == "j") {
				// j damage is multiplied by the factor Saver.isRestrain returns for the two camps
				// in mode 1 and truncated to int; lasting j states are scaled too, because this
				// runs before the loop check.
				Skillr.state [i].damage = (int)(Skillr.state [i].damage*Saver.isRestrain(att.m_camp, all.First(hero => hero.GetComponent<Hero>().Activity == Skillr.state[i].activity).GetComponent<Hero>().m_camp ,1));
			}

			// Only instant states (loop -1) are folded into totals; all others stay in
			// Skillr.state for the caller to carry over rounds.
			if( Skillr.state [i].loop != -1){
				continue;
			}
			// Instant m, d and j states are summed per position into energy, health and hurt
			// totals, so hits of 100 and 60 on position 8 become one entry of 160; instant states
			// of other letters stay in the list.
			if (Skillr.state [i].type == "m") {
				if (!Skillr.energyActivity.ContainsKey (Skillr.state [i].activity)) {
					Skillr.energyActivity.Add (Skillr.state [i].activity, Skillr.state [i].damage);
				} else {
					Skillr.energyActivity [Skillr.state [i].activity] += Skillr.state [i].damage;
				}
				Skillr.state.Remove (Skillr.state [i]);
			} else if (Skillr.state [i].type == "d") {
				if (!Skillr.healthActivity.ContainsKey (Skillr.state [i].activity)) {
					Skillr.healthActivity.Add (Skillr.state [i].activity, Skillr.state [i].damage);
				} else {
					Skillr.healthActivity [Skillr.state [i].activity] += Skillr.state [i].damage;
				}
				Skillr.state.Remove (Skillr.state [i]);
			} else if (Skillr.state [i].type == "j") {
				if (!Skillr.hurtActivity.ContainsKey (Skillr.state [i].activity)) {
					Skillr.hurtActivity.Add (Skillr.state [i].activity, Skillr.state [i].damage);
				} else {
					Skillr.hurtActivity [Skillr.state [i].activity] += Skillr.state [i].damage;
				}
				Skillr.state.Remove (Skillr.state [i]);
			} else {
			}
		}
		// Damage is resolved in Activity order for each position that has a hurt total.
		for (int m = 0; m < all.Count; m++) {
			int activity = all [m].GetComponent<Hero> ().Activity;
			if (Skillr.hurtActivity.ContainsKey (activity)) {
				attDescribe selfPerformDec = new attDescribe ();
				Hero target = all.First (hero => hero.GetComponent<Hero> ().Activity == activity).GetComponent<Hero>();
				// The crit roll draws 0 to 99 and crits when it is at most Crit[1], so Crit[1] 0
				// still crits one time in 100. A crit adds damage*(0.5+CritDamage[1]/100): 200
				// with CritDamage[1] 30 becomes 200+160 = 360.
				if (UnityEngine.Random.Range (0, 100) <= att.Crit [1]) {
					selfPerformDec.isCrit = true;
					Skillr.hurtActivity [activity] += (int)(Skillr.hurtActivity[activity] * (0.5 + att.CritDamage[1]/100.0));
				}
				int miss = UnityEngine.Random.Range(0,100);
				// A hit needs the roll to exceed a threshold. With N the threshold is 0; otherwise
				// it is the target's Miss[1] minus the attacker's Hit[1] plus the mode-2 camp
				// factor. Miss 30, Hit 10 and a factor of 5 give 15, so rolls 16 to 99 hit, and a
				// roll of 0 misses even with N.
				if (miss > (noMissAttack?0:target.Miss[1] - (att.Hit[1] + (int)Saver.isRestrain(att.m_camp, target.m_camp,2))))
				{
					selfPerformDec = target.Hurt (Skillr.hurtActivity [activity], att.Sunder [1], all, selfPerformDec.isCrit);
				} else {
					selfPerformDec = target.Hurt (0, att.Sunder [1], all, selfPerformDec.isCrit);
					// A miss still calls Hurt with 0, so the target can react, and sets attMiss on
					// the attacker, the flag that the attmiss filter reads on targets.
					att.attMiss = true;
				}
				// Each position appears once in all, so isReturnAtt gets exactly one entry per
				// struck hero.
				Skillr.isReturnAtt.Add (activity, selfPerformDec);
				// Hurt may return the target's own triggered result; its states are applied at
				// once and its totals merged into this result.
				SkillReturn selfPerSkill = selfPerformDec.skillr;
				if (selfPerSkill != null) {
					if(selfPerSkill.state != null){
						// Each reaction state is written through selectValue as {loop, damage},
						// replacing that hero's whole array, so index 0 holds the loop and index 1
						// the value read elsewhere.
						for (int n = selfPerSkill.state.Count - 1; n >= 0; n--) {
						//给技能受击者改变状态
							selectValue (selfPerSkill.state [n].type, all.First (hero => hero.GetComponent<Hero> ().Activity == selfPerSkill.state [n].activity).GetComponent<Hero> (), new int[]{ selfPerSkill.state [n].loop, selfPerSkill.state [n].damage });
					}
					}
					// Reaction healing is merged for any position, whether alive or not.
					if(selfPerSkill.healthActivity != null){
						foreach (int j in selfPerSkill.healthActivity.Keys) {
						//获得受击状态，增加回复量
							if (Skillr.healthActivity.ContainsKey (j)) {
								Skillr.healthActivity [j] += selfPerSkill.healthActivity [j];
							} else {
								Skillr.healthActivity.Add (j, selfPerSkill.healthActivity [j]);
							}
						}
					}
					if(selfPerSkill.hurtActivity != null){
						foreach (int k in selfPerSkill.hurtActivity.Keys) {
							// Reaction damage adds to an existing total, or starts a new one for a
							// living hero. A new total on a position later in Activity order is
							// resolved by this same loop. One on a position already passed stays
							// unresolved in hurtActivity for the caller.
							if (Skillr.hurtActivity.ContainsKey (k)) {
								Skillr.hurtActivity [k] += selfPerSkill.hurtActivity [k];
							} else if (all.First (hero => hero.GetComponent<Hero> ().Activity == k).GetComponent<Hero> ().HP > 0) {
								Skillr.hurtActivity.Add (k, selfPerSkill.hurtActivity [k]);
							}
						}
					}
					// Reaction energy follows the same rule and adds a new entry only for a living
					// hero.
					if(selfPerSkill.energyActivity != null){
						foreach (int n in selfPerSkill.energyActivity.Keys) {
							if (Skillr.energyActivity.ContainsKey (n)) {
								Skillr.energyActivity [n] += selfPerSkill.energyActivity [n];
							} else if (all.First (hero => hero.GetComponent<Hero> ().Activity == n).GetComponent<Hero> ().HP > 0) {
								Skillr.energyActivity.Add (n, selfPerSkill.energyActivity [n]);
							}
						}
					}
					// Reaction states are also returned in Skillr.state, even though they were
					// already applied above.
					if(selfPerSkill.state != null){
						foreach (stateBuff bf in selfPerSkill.state) {
							Skillr.state.Add (bf);
						}
					}

				}
			}
		}
		// hurtActivity keeps the crit-adjusted amounts even for misses; the outcome of each Hurt
		// call is in isReturnAtt.
		return Skillr;
	}

	//各种状态选择、返回、设置
	public static int[] selectValue(string type,Hero selectHero,int[] valueArray){
		// Every branch first assigns valueArray to the chosen Hero property and then returns that
		// property. A call with null, as skillSet makes to read a stat, therefore passes null
		// through the setter before reading. An unknown letter assigns nothing and returns null,
		// and a caller's [1] on that result throws NullReferenceException.
		int[] selectList = null;
		// Letters follow the type prefixes built by groupSkill, for example a for Attract, d for
		// Health, j for LoopHurt, m for m_Energy, n for Control and q for Sunder.
		switch (type) {
		case "a":
			selectHero.Attract = valueArray;
			selectList = selectHero.Attract;
			break;
		case "b":
			selectHero.Crit = valueArray;
			selectList = selectHero.Crit;
			break;
		case "c":
			selectHero.CritDamage = valueArray;
			selectList = selectHero.CritDamage;
			break;
		case "d":
			selectHero.Health = valueArray;
			selectList = selectHero.Health;
			break;
		case "e":
			selectHero.m_hp = valueArray;
			selectList = selectHero.m_hp;
			break;
		case "f":
			selectHero.Def = valueArray;
			selectList = selectHero.Def;
			break;
		case "g":
			selectHero.Speed = valueArray;
			selectList = selectHero.Speed;
			break;
		case "h":
			selectHero.Hit = valueArray;
			selectList = selectHero.Hit;
			break;
		case "i":
			selectHero.Miss = valueArray;
			selectList = selectHero.Miss;
			break;
		case "j":
			selectHero.LoopHurt = valueArray;
			selectList = selectHero.LoopHurt;
			break;
		case "k":
			selectHero.FreeControl = valueArray;
			selectList = selectHero.FreeControl;
			break;
		case "l":
			selectHero.ReduHurt = valueArray;
			selectList = selectHero.ReduHurt;
			break;
		case "m":
			selectHero.m_Energy = valueArray;
			selectList = selectHero.m_Energy;
			break;
		case "n":
			selectHero.Control = valueArray;
			selectList = selectHero.Control;
			break;
		case "o":
			selectHero.SkillAdd = valueArray;
			selectList = selectHero.SkillAdd;
			break;
		case "p":
			selectHero.NoSkill = valueArray;
			selectList = selectHero.NoSkill;
			break;
		case "q":
			selectHero.Sunder = valueArray;
			selectList = selectHero.Sunder;
			break;
		}
		return selectList;
	}
}

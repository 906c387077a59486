using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hero in a fight. Activity is its place: 1 to 6 on one side, 7 to 12 on the other. Each stat is
/// {base, current}; setting one to null leaves it as it is, so FightConsts.selectValue can read a stat by
/// setting it to null.
/// </summary>
public class Hero : MonoBehaviour
{
    public int Activity;
    public int HP;
    public int MaxHP;
    public int m_camp;
    public int m_kind;
    /// <summary>
    /// Set when an attack of this hero missed.
    /// </summary>
    public bool attMiss;
    public Dictionary<string, AllSkill[]> m_passiveskill;

    int[] attract = new int[2];
    public int[] Attract
    {
        get { return attract; }
        set { attract = value ?? attract; }
    }

    int[] crit = new int[2];
    public int[] Crit
    {
        get { return crit; }
        set { crit = value ?? crit; }
    }

    int[] critDamage = new int[2];
    public int[] CritDamage
    {
        get { return critDamage; }
        set { critDamage = value ?? critDamage; }
    }

    int[] health = new int[2];
    public int[] Health
    {
        get { return health; }
        set { health = value ?? health; }
    }

    int[] hp = new int[2];
    public int[] m_hp
    {
        get { return hp; }
        set { hp = value ?? hp; }
    }

    int[] def = new int[2];
    public int[] Def
    {
        get { return def; }
        set { def = value ?? def; }
    }

    int[] speed = new int[2];
    public int[] Speed
    {
        get { return speed; }
        set { speed = value ?? speed; }
    }

    int[] hit = new int[2];
    public int[] Hit
    {
        get { return hit; }
        set { hit = value ?? hit; }
    }

    int[] miss = new int[2];
    public int[] Miss
    {
        get { return miss; }
        set { miss = value ?? miss; }
    }

    int[] loopHurt = new int[2];
    public int[] LoopHurt
    {
        get { return loopHurt; }
        set { loopHurt = value ?? loopHurt; }
    }

    int[] freeControl = new int[2];
    public int[] FreeControl
    {
        get { return freeControl; }
        set { freeControl = value ?? freeControl; }
    }

    int[] reduHurt = new int[2];
    public int[] ReduHurt
    {
        get { return reduHurt; }
        set { reduHurt = value ?? reduHurt; }
    }

    int[] energy = new int[2];
    public int[] m_Energy
    {
        get { return energy; }
        set { energy = value ?? energy; }
    }

    int[] control = new int[2];
    public int[] Control
    {
        get { return control; }
        set { control = value ?? control; }
    }

    int[] skillAdd = new int[2];
    public int[] SkillAdd
    {
        get { return skillAdd; }
        set { skillAdd = value ?? skillAdd; }
    }

    int[] noSkill = new int[2];
    public int[] NoSkill
    {
        get { return noSkill; }
        set { noSkill = value ?? noSkill; }
    }

    int[] sunder = new int[2];
    public int[] Sunder
    {
        get { return sunder; }
        set { sunder = value ?? sunder; }
    }

    /// <summary>
    /// Takes the damage, less Def[1] and the attacker's sunder (never below 0), off HP (never below 0),
    /// and gains hurt energy up to the maximum.
    /// </summary>
    public attDescribe Hurt(int damage, int sunder, List<GameObject> all, bool isCrit)
    {
        HP = Math.Max(0, HP - Math.Max(0, damage - Def[1] - sunder));
        m_Energy[1] = Math.Min(m_Energy[1] + FightConsts.hurtEnergyValue, FightConsts.maxEnergyValue);
        attDescribe describe = new attDescribe();
        describe.isCrit = isCrit;
        return describe;
    }
}

/*
 * Calls the static fight helpers directly, with no game host. Heroes are bare components, and a
 * skill string is parsed by groupSkill and applied by skillSet to hero objects, with the caster
 * first. The tests check damage arithmetic, camp restraint and crit multipliers, target choice,
 * self effects, effects that last several turns, and selectValue used as both getter and setter.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests
{
    /// <summary>
    /// A hero whose attacks always hit and never crit, with LoopHurt 100 as the base of its damage.
    /// </summary>
    static Hero NewHero(int activity, int hp, int camp = 1)
    {
        // Results such as hurtActivity and isReturnAtt are keyed by this Activity value.
        Hero hero = new GameObject("Hero" + activity).AddComponent<Hero>();
        hero.Activity = activity;
        hero.HP = hp;
        hero.MaxHP = hp;
        hero.m_camp = camp;
        hero.Hit = new[] { 100, 100 };
        hero.Crit = new[] { -1, -1 };
        // Stats are two-element arrays; the tests put the working value at index 1.
        hero.LoopHurt = new[] { 100, 100 };
        return hero;
    }

    static SkillReturn Cast(string code, Hero att, params Hero[] others)
    {
        // skillSet looks the parsed groups up by name, so they go under the same key that is
        // passed to it.
        Dictionary<string, AllSkill[]> skills = new Dictionary<string, AllSkill[]> { { "skill", FightConsts.groupSkill(code) } };
        // The caster goes first in the hero list.
        List<GameObject> all = others.Prepend(att).Select(hero => hero.gameObject).ToList();
        return FightConsts.skillSet("skill", att, all, skills);
    }

    [Fact]
    public void AttackHurtsTheTargetLessDefenceAndSunder()
    {
        Hero att = NewHero(1, 1000);
        att.Sunder = new[] { 0, 5 };
        Hero target = NewHero(7, 1000);
        target.Def = new[] { 0, 10 };

        // hurtActivity records the skill value of 120, while HP drops by 120 less Def 10 less
        // Sunder 5, so from 1000 to 895.
        SkillReturn result = Cast("A=120", att, target);
        Assert.Equal(new Dictionary<int, int> { { 7, 120 } }, result.hurtActivity);
        Assert.Equal(1000 - (120 - 10 - 5), target.HP);
        Assert.Equal(FightConsts.hurtEnergyValue, target.m_Energy[1]);
        Assert.False(result.isReturnAtt[7].isCrit);
    }

    [Fact]
    public void GroupSkillSplitsGroupsAndKeys()
    {
        // "/" separates groups and "&" separates keys. Group 0 ("A=120&Y=2") gives type j_A, "*",
        // loop 2, percent 0 and not front. Group 1 ("B=30&L=50&AC") gives a_B, "-", loop -1
        // because it has no Y, percent 50 and front because of AC. A null string gives null.
        AllSkill[] groups = FightConsts.groupSkill("A=120&Y=2/B=30&L=50&AC");
        Assert.Equal(2, groups.Length);
        Assert.Equal(new object[] { "j_A", "*", 2, 0, false }, new object[] { groups[0].type, groups[0].algorithm, groups[0].loop, groups[0].percent, groups[0].front });
        Assert.Equal(new Dictionary<string, int> { { "j_A", 120 } }, groups[0].num);
        Assert.Equal(new object[] { "a_B", "-", -1, 50, true }, new object[] { groups[1].type, groups[1].algorithm, groups[1].loop, groups[1].percent, groups[1].front });
        Assert.Equal(new Dictionary<string, int> { { "a_B", 30 } }, groups[1].num);
        Assert.Null(FightConsts.groupSkill(null));
    }

    [Fact]
    public void RestrainingCampAndCritMultiplyTheDamage()
    {
        // With mode 1, the pairs 1→2, 4→1 and 6→5 restrain at 1.3, and 2→1 and 1→3 stay at 1.0;
        // with mode 2, 5→6 gives 15 and 3→2 gives 0.
        Assert.Equal(new[] { 1.3, 1.3, 1.3, 1.0, 1.0 }, new[] { Saver.isRestrain(1, 2, 1), Saver.isRestrain(4, 1, 1), Saver.isRestrain(6, 5, 1), Saver.isRestrain(2, 1, 1), Saver.isRestrain(1, 3, 1) });
        Assert.Equal(new[] { 15.0, 0.0 }, new[] { Saver.isRestrain(5, 6, 2), Saver.isRestrain(3, 2, 2) });

        Hero att = NewHero(1, 1000, 1);
        att.Crit = new[] { 100, 100 };
        att.CritDamage = new[] { 0, 50 };
        Hero target = NewHero(7, 1000, 2);
        SkillReturn result = Cast("A=120", att, target);
        Assert.True(result.isReturnAtt[7].isCrit);
        // Camp 1 against camp 2 turns 120 into 156, and the forced crit doubles that to 312; there
        // is no Def, so HP falls by the full amount.
        Assert.Equal(156 * 2, result.hurtActivity[7]);
        Assert.Equal(1000 - 312, target.HP);
    }

    [Fact]
    public void TargetingPicksTheLowestHpAndFallsBackToTheBackRow()
    {
        Hero att = NewHero(1, 1000);
        Hero[] enemies = { NewHero(7, 500), NewHero(8, 100), NewHero(9, 300), NewHero(10, 0) };
        // AB picks the living enemy with the lowest HP; the hero at 0 HP is passed over, so 8 with
        // 100 HP is chosen.
        Assert.Equal(new[] { 8 }, Cast("A=100&AB", att, enemies).hurtActivity.Keys);

        Hero[] backRowOnly = { NewHero(7, 0), NewHero(8, 0), NewHero(10, 400) };
        // With 7 and 8 at 0 HP, AC falls back to the back-row hero 10.
        Assert.Equal(new[] { 10 }, Cast("A=100&AC", att, backRowOnly).hurtActivity.Keys);

        // Position 6 stands in the first side's back row.
        Assert.Equal(new[] { 6 }, Cast("A=100&AD&R=1", NewHero(7, 1000), NewHero(1, 500), NewHero(6, 500)).hurtActivity.Keys);
    }

    [Fact]
    public void SelfEffectWithoutAHeroListTakesAPercentOfTheCurrentStat()
    {
        Hero att = NewHero(1, 1000);
        att.Health = new[] { 0, 200 };
        Dictionary<string, AllSkill[]> skills = new Dictionary<string, AllSkill[]> { { "skill", FightConsts.groupSkill("II=30") } };
        // With a null hero list, II=30 yields one "d" state on the caster worth 30% of Health 200,
        // which is 60.
        stateBuff state = Assert.Single(FightConsts.skillSet("skill", att, null, skills).state);
        Assert.Equal(new object[] { 1, "d", 60 }, new object[] { state.activity, state.type, state.damage });
    }

    [Fact]
    public void EffectWithALoopStaysInState()
    {
        Hero att = NewHero(1, 1000);
        Hero target = NewHero(7, 1000);
        // Z=1 with a loop of 2 becomes a vertigo control kept in state for the target. It deals no
        // damage and leaves HP unchanged.
        SkillReturn result = Cast("Z=1&Y=2", att, target);
        stateBuff state = Assert.Single(result.state);
        Assert.Equal(new object[] { 7, "n", 2, 1, "n_Vertigo" }, new object[] { state.activity, state.type, state.loop, state.damage, state.whichControl });
        Assert.Empty(result.hurtActivity);
        Assert.Equal(1000, target.HP);
    }

    [Fact]
    public void SelectValueWithNullReadsTheStatAndWithAnArraySetsIt()
    {
        Hero hero = NewHero(1, 1000);
        hero.Def = new[] { 3, 4 };
        // The key "f" maps to Def; null reads the stat, and an array writes it and is returned.
        Assert.Equal(new[] { 3, 4 }, FightConsts.selectValue("f", hero, null));
        Assert.Equal(new[] { 3, 4 }, hero.Def);
        Assert.Equal(new[] { 5, 6 }, FightConsts.selectValue("f", hero, new[] { 5, 6 }));
        Assert.Equal(new[] { 5, 6 }, hero.Def);
    }
}

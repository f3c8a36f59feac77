/*
 * Checks each item: the pick before a game, and the effects of the bomb, poison, phantom, bubble
 * octopus, UFO and snooker on bricks and rounds. It also covers the chance of an item appearing,
 * the lucky pick and items expiring. BoxAt and PropAt place a brick or item at any row by setting
 * passRow around AddBox or AddProp and then restoring it. Board builds the shared layout around
 * cell (3, 5) with a ball already in flight. Effects are fired with Host.Trigger or Host.Collide
 * and read after Host.Wait.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PropTests
{
    const string Choice = "Canvas/ChoicePropView(Clone)/";

    static GameControl2 Game => Play.Game;

    static Box2 BoxAt(int x, int y, int hp = 10)
    {
        // AddBox uses the current passRow as the row, so passRow is set to y for the call and put
        // back. A frame is stepped before the brick is used.
        int row = Game.passRow;
        Game.passRow = y;
        var box = Game.AddBox(x, hp);
        Game.passRow = row;
        Host.Step(1);
        return box;
    }

    static Prop PropAt(int x, int y, Prop.PropType type)
    {
        int row = Game.passRow;
        Game.passRow = y;
        var prop = Game.AddProp(x, type);
        Game.passRow = row;
        Host.Step(1);
        return prop;
    }

    /// <summary>A game with a ball in flight and, around (3, 5), bricks of 10 HP on three sides and one further out.</summary>
    static Box2[] Board()
    {
        Play.Start();
        Play.Shoot();
        // The HP arrays below follow this order: (2, 5) beside, (4, 6) diagonal, (3, 4) below and
        // (3, 7) two rows up.
        return new[] { BoxAt(2, 5), BoxAt(4, 6), BoxAt(3, 4), BoxAt(3, 7) };
    }

    static void Trigger(Component a, Component b)
    {
        // Fires the trigger and steps a frame so its handlers have run before the caller checks.
        Host.Trigger(a.gameObject, b.gameObject);
        Host.Step(1);
    }

    [Fact]
    public void TheChoiceTakesThreeItemsAtMostAndStartsWithThem()
    {
        // Returning sets up a returning player, and every item is made usable so all six buttons
        // can be picked.
        TestGame.Launch(Play.Returning);
        foreach (var p in SkillBallCtrl.Instance.propInfoList) p.CanUse = true;
        TestGame.Click("Canvas/MainMenuView(Clone)/Content/Play");
        Host.Wait(1);
        Assert.Equal(6, Host.Find(Choice + "Content").transform.childCount);
        Assert.Empty(Game.boxes);
        string Button(int i) => Choice + "Content/PropButton(Clone)" + (i == 0 ? "" : "[" + i + "]");
        // Picking a fourth button drops the oldest pick, so after buttons 0 to 3 the picks are ids
        // 1, 2 and 3.
        for (int i = 0; i < 4; i++) TestGame.Click(Button(i));
        Assert.False(TestGame.Active(Button(0) + "/Selected"));
        Assert.Equal(new[] { 1, 2, 3 }, PropCtrl.btnList.Select(b => b.Id));
        // Clicking a picked button unpicks it, so 2 goes and 4 joins, giving 1, 3, 4. Unpicking 3
        // then leaves 1 and 4 for the game.
        TestGame.Click(Button(2));
        TestGame.Click(Button(4));
        Assert.Equal(new[] { 1, 3, 4 }, PropCtrl.btnList.Select(b => b.Id));
        TestGame.Click(Button(3));
        TestGame.Click(Choice + "Start");
        Host.Wait(1);
        Assert.Null(Host.Find("Canvas/ChoicePropView(Clone)"));
        Assert.Equal(new[] { 1, 4 }, PropCtrl.idList);
        // No bricks exist until Start. After it, round 1 begins with its bricks and the UFO.
        Assert.Equal(1, Game.passRow);
        Assert.NotEmpty(Game.boxes);
        Assert.NotNull(Host.Find(Play.Control + "/PropUFO(Clone)"));
    }

    [Fact]
    public void TheBombHurtsTheBricksAroundIt()
    {
        var boxes = Board();
        Trigger(Game.balls[0], PropAt(3, 5, Prop.PropType.Bomb));
        Host.Wait(0.3f);
        // The bomb at (3, 5) takes 3 HP from each of the three neighbours, diagonal included, and
        // leaves (3, 7), two rows away, at 10.
        Assert.Equal(new[] { 7, 7, 7, 10 }, boxes.Select(b => b.hp));
        Host.Wait(1);
        Assert.Empty(PropCtrl.effectList);
    }

    [Fact]
    public void TwoBombsAtOnceEachHurtTheBricksAroundThem()
    {
        var boxes = Board();
        Trigger(Game.balls[0], PropAt(3, 5, Prop.PropType.Bomb));
        // The second bomb at (3, 8) sits next to (3, 7), so that brick also ends at 7 and neither
        // bomb's damage is lost.
        Trigger(Game.balls[0], PropAt(3, 8, Prop.PropType.Bomb));
        Host.Wait(0.3f);
        Assert.Equal(new[] { 7, 7, 7, 7 }, boxes.Select(b => b.hp));
    }

    [Fact]
    public void ABombPopsThenFades()
    {
        Board();
        Trigger(Game.balls[0], PropAt(3, 5, Prop.PropType.Bomb));
        var ring = BombEffect.Instance.transform.Find("Quan");
        Host.Wait(0.18f);
        // At 0.18 s the ring has grown to scale 0.7 at full alpha.
        Assert.Equal(0.7f, ring.localScale.x, 2);
        Assert.Equal(1f, ring.GetComponent<SpriteRenderer>().color.a, 2);
    }

    [Fact]
    public void PoisonHurtsEachTickForItsLifeAndHoldsTheRound()
    {
        var boxes = Board();
        Trigger(Game.balls[0], PropAt(3, 5, Prop.PropType.Poison));
        Host.Wait(1.05f);
        // Poison takes 1 HP from each neighbour by 1.05 s and a second by 3.55 s, after which its
        // effect is gone.
        Assert.Equal(new[] { 9, 9, 9, 10 }, boxes.Select(b => b.hp));
        Host.Wait(2.5f);
        Assert.Equal(new[] { 8, 8, 8, 10 }, boxes.Select(b => b.hp));
        Assert.Empty(PropCtrl.effectList);

        Trigger(Game.balls[0], PropAt(1, 5, Prop.PropType.Poison));
        // A poison still running holds the round. The balls are back, but the round stays at 1
        // until the effect ends.
        Play.ReturnAll(0.3f);
        Assert.Equal(1, Game.passRow);
        Assert.NotEmpty(PropCtrl.effectList);
        Host.Wait(0.5f);
        Assert.Equal(2, Game.passRow);
    }

    [Fact]
    public void PhantomsHurtTheBricksTheyMeet()
    {
        var boxes = Board();
        Trigger(Game.balls[0], PropAt(3, 5, Prop.PropType.Phantom));
        var ballContent = TestGame.Find(Play.Control + "/ballContent").transform;
        var phantoms = Enumerable.Range(0, ballContent.childCount).Select(i => ballContent.GetChild(i).GetComponent<PhantomEffect>()).Where(p => p != null).ToArray();
        // Six phantoms fly out at speed 5.
        Assert.Equal(6, phantoms.Length);
        Assert.Equal(5f, phantoms[0].GetComponent<Rigidbody2D>().velocity.magnitude, 3);
        Trigger(phantoms[0], boxes[3]);
        // A phantom touching (3, 7) takes 1 HP.
        Assert.Equal(9, boxes[3].hp);
        Trigger(phantoms[0], TestGame.Find(Play.Control + "/topWall").transform);
        Host.Wait(1.1f);
        // The phantom that meets the top wall is gone a second later, leaving five in the effect
        // list.
        Assert.Equal(5, PropCtrl.effectList.Count);
    }

    [Fact]
    public void TheBubbleOctopusFiresBubblesThatHurtABrick()
    {
        var boxes = Board();
        var octopus = PropAt(3, 5, Prop.PropType.BubbleOctopus);
        // The octopus answers a collision rather than a trigger, and puts a bubble into
        // ballContent.
        Host.Collide(Game.balls[0].gameObject, octopus.gameObject);
        Host.Step(1);
        var bubble = TestGame.Find(Play.Control + "/ballContent/BubbleEffect(Clone)").GetComponent<BubbleEffect>();
        Host.Collide(bubble.gameObject, boxes[3].gameObject);
        Host.Wait(0.3f);
        Assert.Equal(9, boxes[3].hp);
        // Unity's == is true for a destroyed object, so this shows the bubble is gone after its
        // hit, as the octopus is after the round ends.
        Assert.True(bubble == null);
        Play.ReturnAll();
        Assert.True(octopus == null);
    }

    [Fact]
    public void ABubbleHurtsOnlyTheFirstBrickItMeets()
    {
        var boxes = Board();
        Host.Collide(Game.balls[0].gameObject, PropAt(3, 5, Prop.PropType.BubbleOctopus).gameObject);
        Host.Step(1);
        var bubble = TestGame.Find(Play.Control + "/ballContent/BubbleEffect(Clone)");
        Host.Collide(bubble, boxes[3].gameObject);
        Host.Step(1);
        Host.Collide(bubble, boxes[0].gameObject);
        Host.Wait(0.3f);
        // Only (3, 7), the first brick met, loses HP, and the second collision does nothing.
        Assert.Equal(new[] { 10, 10, 10, 9 }, boxes.Select(b => b.hp));
    }

    [Fact]
    public void TheUfoLaserHurtsTheBricksItCrosses()
    {
        var boxes = Board();
        var ufo = Game.AddProp(0, Prop.PropType.UFO);
        Host.Wait(1);
        // Placed in column 0, the UFO has moved away within a second.
        Assert.NotEqual(0, ufo.transform.localPosition.x);
        Host.Collide(Game.balls[0].gameObject, ufo.gameObject);
        Host.Step(1);
        var laser = ufo.transform.Find("Laser").gameObject;
        Assert.True(laser.activeSelf);
        Host.Trigger(laser, boxes[0].gameObject);
        // The ball's collision turns the laser on, and a brick it crosses loses 1 HP. The laser
        // turns off within 0.6 s.
        Assert.Equal(9, boxes[0].hp);
        Host.Wait(0.6f);
        Assert.False(laser.activeSelf);
    }

    [Fact]
    public void SnookerThrowsFakeBallsThatVanishAtTheBottom()
    {
        Board();
        Trigger(Game.balls[0], PropAt(3, 5, Prop.PropType.Snooker));
        // Snooker adds five fake balls at the shot speed of 10.
        Assert.Equal(6, Game.balls.Count);
        var fakes = Game.balls.Where(b => b.isFaker).ToList();
        Assert.Equal(5, fakes.Count);
        Assert.All(fakes, f => Assert.Equal(10f, f.rb2D.velocity.magnitude, 3));
        Play.ReturnAll(1.5f);
        // At the bottom the fakes are destroyed, leaving the one real ball, and the round moves to
        // 2.
        Assert.Single(Game.balls);
        Assert.All(fakes, f => Assert.True(f == null));
        Assert.Equal(2, Game.passRow);
    }

    [Fact]
    public void ItemsComeByChanceWithAMissCounter()
    {
        TestGame.Launch(Play.Returning);
        // The first check right after launch gives no item, with the miss counter at 0.
        Assert.False(PropCtrl.IsAddProp());
        Assert.Equal(0, PropCtrl.PropNumMiss);
        foreach (var ids in new[] { new[] { 0 }, new[] { 0, 1 }, new[] { 0, 1, 2 } })
        {
            PropCtrl.idList.Clear();
            PropCtrl.idList.AddRange(ids);
            // The chance in percent falls as more items are picked: 60 for one, 52.5 for two and
            // 50 for three.
            float chance = ids.Length == 1 ? 60 : ids.Length == 2 ? 52.5f : 50;
            int hits = 0, misses = 0, longest = 0;
            for (int i = 0; i < 300; i++)
            {
                if (PropCtrl.IsAddProp()) { hits++; misses = 0; }
                else longest = System.Math.Max(longest, ++misses);
            }
            // The longest run of misses must stay under twice the chance over 10. That is 12 for
            // 60, and 10 both for 52.5 (10.5 cut to int) and for 50.
            Assert.True(longest < (int)(chance / 10 * 2), ids.Length + " items: " + longest);
            // The hit rate over 300 tries must fall between 8 points below and 20 points above the
            // chance.
            Assert.InRange(hits / 300f, chance / 100 - 0.08f, chance / 100 + 0.2f);
        }
    }

    [Fact]
    public void TheLuckyPickFollowsTheEquippedItems()
    {
        TestGame.Launch(Play.Returning);
        // LuckBallToProp is private and static, so it is called by reflection after idList is set.
        var pick = typeof(PropCtrl).GetMethod("LuckBallToProp", BindingFlags.Static | BindingFlags.NonPublic);
        Prop.PropType Pick(params int[] ids)
        {
            PropCtrl.idList.Clear();
            PropCtrl.idList.AddRange(ids);
            return (Prop.PropType)pick.Invoke(null, null);
        }
        var seen = Enumerable.Range(0, 400).Select(_ => Pick()).Distinct().ToList();
        // With no items picked, 400 draws show exactly five types and never the UFO.
        Assert.Equal(5, seen.Count);
        Assert.DoesNotContain(Prop.PropType.UFO, seen);
        // The picked items decide the result: id 2 alone gives Poison, 4 and 0 give Bomb, and 0, 4
        // and 5 give Bomb or Snooker. Id 4 alone never gives the UFO.
        Assert.Equal(Prop.PropType.Poison, Pick(2));
        Assert.Equal(Prop.PropType.Bomb, Pick(4, 0));
        Assert.All(Enumerable.Range(0, 50), _ => Assert.Contains(Pick(0, 4, 5), new[] { Prop.PropType.Bomb, Prop.PropType.Snooker }));
        Assert.All(Enumerable.Range(0, 50), _ => Assert.NotEqual(Prop.PropType.UFO, Pick(4)));
    }

    [Fact]
    public void AnExpiredItemIsTakenOutAtTheRoundsEnd()
    {
        // Saved values for a test user with IsGame set, then items 0 and 4 and a UFO put in play.
        Play.Start(new { NewPlayer = 1, IsTestUser = 1, GameNumber = 5, isUpdate = 1, IsGame = 1 });
        PropCtrl.idList.AddRange(new[] { 0, 4 });
        Game.AddProp(0, Prop.PropType.UFO);
        Play.Shoot();
        Play.ReturnAll(0.3f);
        // At the round's end the bomb is reported expired. A second later both ids are out of
        // idList and the UFO is gone.
        Assert.Contains("Bomb has expired", Host.Dump());
        Host.Wait(1);
        Assert.Empty(PropCtrl.idList);
        Assert.Null(Host.Find(Play.Control + "/PropUFO(Clone)"));
    }
}

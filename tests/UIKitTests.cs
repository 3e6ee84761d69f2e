/*
 * Checks the UI kit's scripts by building bare GameObjects with SceneTest's Make helpers, writing
 * private serialized fields through reflection, and advancing frames with Host. The areas covered
 * are the window manager's Escape handling, spell clicks through Test_Cast (cast bar plus per-slot
 * cooldowns), the skill level bar's layout and lit levels, the party frame's overlays and fields,
 * and the slider step and percent-text helpers. Each test builds its own objects, so no state
 * carries between tests.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The UI kit part: the kit's scripts in src/UnityEngine/UI with the replacement in stubs/UIKit.</summary>
public class UIKitTests : SceneTest
{
    /// <summary>Sets a serialized field, as the inspector would.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Each window is shown as soon as it is made, so creation order decides focus: the last window
    /// made is the focused one.
    /// </summary>
    static UIWindow Window(UIWindow.EscapeKeyAction action)
    {
        var w = Make(action.ToString(), null, typeof(CanvasGroup), typeof(UIWindow)).GetComponent<UIWindow>();
        w.escapeKeyAction = action;
        w.Show();
        return w;
    }

    /// <summary>
    /// The key press is followed by a frame step so that an update can see it. Waiting without a
    /// press hides nothing, as the no-key-up test shows.
    /// </summary>
    static void Escape() { Host.PressKey(KeyCode.Escape); Host.Step(); }

    [Fact]
    public void Escape_HidesOpenWindows_ThenReopensToggleWindows()
    {
        Make<UIWindowManager>();
        var unfocused = Window(UIWindow.EscapeKeyAction.HideIfFocused);
        var none = Window(UIWindow.EscapeKeyAction.None);
        var hide = Window(UIWindow.EscapeKeyAction.Hide);
        var toggle = Window(UIWindow.EscapeKeyAction.Toggle);
        var focused = Window(UIWindow.EscapeKeyAction.HideIfFocused); // shown last: it has the focus

        // The first Escape closes the Hide and Toggle windows and the focused HideIfFocused one.
        // The Toggle window's CanvasGroup alpha drops to 0, while the None window and the
        // unfocused HideIfFocused window stay open.
        Escape();
        Assert.False(hide.IsOpen);
        Assert.False(toggle.IsOpen);
        Assert.False(focused.IsOpen);
        Assert.Equal(0f, toggle.GetComponent<CanvasGroup>().alpha);
        Assert.True(unfocused.IsOpen);
        Assert.True(none.IsOpen);

        Escape(); // only the unfocused one is open: nothing hidden, so the Toggle window comes back
        Assert.True(toggle.IsOpen);
        Assert.Equal(1f, toggle.GetComponent<CanvasGroup>().alpha);
        Assert.False(hide.IsOpen);
        Assert.False(focused.IsOpen);
        Assert.True(unfocused.IsOpen);
    }

    [Fact]
    public void Escape_WithoutKeyUp_DoesNothing()
    {
        Make<UIWindowManager>();
        var hide = Window(UIWindow.EscapeKeyAction.Hide);
        // Half a second with no key press leaves the Hide window open.
        Host.Run(0.5f);
        Assert.True(hide.IsOpen);
    }

    /// <summary>
    /// Pairs the caster with its cast bar so slots can be made for it in one call.
    /// </summary>
    sealed class Spells
    {
        public Test_Cast cast;
        public UICastBar bar;
        public UISpellSlot Slot(UISpellInfo spell, bool cooldown = true)
        {
            var s = Make<UISpellSlot>("slot");
            // The spell field is private and is written by reflection; passing null gives an
            // unassigned slot.
            Set(s, "m_SpellInfo", spell);
            // A slot made without a cooldown component has no cooldownComponent, so IsOnCooldown
            // can't be read on it.
            if (cooldown) s.cooldownComponent = s.gameObject.AddComponent<UISlotCooldown>();
            return s;
        }
    }

    Spells Caster()
    {
        var sp = new Spells { cast = Make<Test_Cast>(), bar = Make<UICastBar>() };
        // The cast bar is private on Test_Cast and is wired in before the frame step, so
        // everything is linked before the first click.
        Set(sp.cast, "m_CastBar", sp.bar);
        Host.Step();
        return sp;
    }

    [Fact]
    public void SpellClick_CastsAndStartsCooldownOnSlotsWithSameSpell()
    {
        var sp = Caster();
        var fire = new UISpellInfo { ID = 1, Cooldown = 5f, CastTime = 2f };
        var a = sp.Slot(fire);
        // Slot b shares ID 1 with a but has no cast time, yet it still goes on cooldown: the
        // cooldown follows the spell ID, while slot 2 is left alone.
        var b = sp.Slot(new UISpellInfo { ID = 1, Cooldown = 5f });
        var other = sp.Slot(new UISpellInfo { ID = 2, Cooldown = 5f });

        sp.cast.OnSpellClick(a);
        Assert.True(sp.bar.IsCasting);
        Assert.True(a.cooldownComponent.IsOnCooldown);
        Assert.True(b.cooldownComponent.IsOnCooldown);
        Assert.False(other.cooldownComponent.IsOnCooldown);

        Host.Run(2.1f); // the cast ends at Time.time + CastTime
        Assert.False(sp.bar.IsCasting);
        Assert.True(a.cooldownComponent.IsOnCooldown);
        Host.Run(3f); // the cooldown lasts its 5 seconds
        Assert.False(a.cooldownComponent.IsOnCooldown);
    }

    [Fact]
    public void SpellClick_Ignored_WhenUnassignedCastingOrOnCooldown()
    {
        var sp = Caster();
        var empty = sp.Slot(null);
        sp.cast.OnSpellClick(empty);
        Assert.False(sp.bar.IsCasting);
        Assert.False(empty.cooldownComponent.IsOnCooldown);

        // slow has a 1 s cast and a 10 s cooldown. A click on other during that cast starts
        // nothing. At 1.5 s the cast is over but slow's cooldown has 8.5 s left, so a second click
        // on slow casts nothing.
        var slow = sp.Slot(new UISpellInfo { ID = 1, Cooldown = 10f, CastTime = 1f });
        var other = sp.Slot(new UISpellInfo { ID = 2, Cooldown = 3f, CastTime = 1f });
        sp.cast.OnSpellClick(slow);
        sp.cast.OnSpellClick(other); // the bar is casting
        Assert.False(other.cooldownComponent.IsOnCooldown);

        Host.Run(1.5f);
        sp.cast.OnSpellClick(slow); // still on cooldown: no new cast
        Assert.False(sp.bar.IsCasting);
    }

    [Fact]
    public void SpellClick_InstantCast_SkipsBarButStartsCooldown()
    {
        var sp = Caster();
        // With InstantCast set, the 2 s cast time is ignored: the bar stays idle but the 4 s
        // cooldown still starts.
        var slot = sp.Slot(new UISpellInfo { ID = 3, Cooldown = 4f, CastTime = 2f, Flags = UISpellInfo_Flags.InstantCast | UISpellInfo_Flags.Passive });
        sp.cast.OnSpellClick(slot);
        Assert.False(sp.bar.IsCasting);
        Assert.True(slot.cooldownComponent.IsOnCooldown);
    }

    [Fact]
    public void SkillLevelBar_RebuildsFillsAndLightsLevels()
    {
        var go = new GameObject("bar", typeof(RectTransform));
        ((RectTransform)go.transform).sizeDelta = new Vector2(200, 20);
        var bar = go.AddComponent<UISkillLevelBar>();
        // A 200 × 20 bar with 2/2 px side padding, 1/1 px top and bottom padding, 4 px spacing and
        // a 3 px wide separator sprite.
        var info = new UISkillLevelBar.FillInfo { fillSpacing = 4, fillPadding = new RectOffset(2, 2, 1, 1),
            separatorSprite = Sprite.Create(null, new Rect(0, 0, 3, 16), Vector2.zero) };
        Set(bar, "m_FillInfo", info);
        Host.Step();

        bar.Rebuild();
        var fills = go.transform.Find("Fills");
        Assert.Equal(4, fills.childCount);
        // With 4 fills there are 3 gaps of 4 px plus 2 + 2 px of padding, so each cell is (200 −
        // 12 − 4) / 4 = 46 px wide and 20 − 1 − 1 = 18 px high.
        Assert.Equal(new Vector2((200 - 12 - 4) / 4f, 18), fills.GetComponent<GridLayoutGroup>().cellSize);
        Assert.Equal(1, fills.GetChild(2).childCount);
        Assert.Equal(0, fills.GetChild(3).childCount); // no separator after the last

        // Level 2 enables the first two fill images and leaves the rest disabled.
        bar.SetLevel(2);
        Assert.Equal(new[] { true, true, false, false }, Enabled(fills));

        // The rebuild makes a new Fills row, so a frame is stepped before Fills is looked up
        // again.
        bar.SetMaxLevel(3); // level 2 stays; a new row of 3
        Host.Step();
        fills = go.transform.Find("Fills");
        Assert.Equal(new[] { true, true, false }, Enabled(fills));
        // A maximum below the current level pulls the level down to 1.
        bar.SetMaxLevel(1);
        Assert.Equal(1, bar.level);
    }

    /// <summary>
    /// Reads each fill's Image enabled flag in child order, giving one bool per level.
    /// </summary>
    static bool[] Enabled(Transform fills)
    {
        var r = new bool[fills.childCount];
        for (int i = 0; i < r.Length; i++) r[i] = fills.GetChild(i).GetComponent<Image>().enabled;
        return r;
    }

    [Fact]
    public void PartyUnitFrame_ShowsOneStateOverlayAndFillsFields()
    {
        var frame = Make<UIPartyUnitFrame>();
        GameObject resting = Make("resting"), combat = Make("combat"), offline = Make("offline");
        Set(frame, "m_RestingOverlay", resting);
        Set(frame, "m_CombatOverlay", combat);
        Set(frame, "m_OfflineOverlay", offline);
        var name = Make<Text>("name");
        var level = Make<Text>("level");
        var avatar = Make<Image>("avatar");
        Set(frame, "m_NameText", name);
        Set(frame, "m_LevelText", level);
        Set(frame, "m_AvatarImage", avatar);

        // The overlays start active. Setting the state the frame already holds skips the update,
        // so all three stay on.
        frame.SetState(UIPartyUnitFrame.State.Normal); // the same state (Normal): nothing changes
        Assert.True(resting.activeSelf && combat.activeSelf && offline.activeSelf);
        frame.SetState(UIPartyUnitFrame.State.Combat);
        Assert.Equal(new[] { false, true, false }, new[] { resting.activeSelf, combat.activeSelf, offline.activeSelf });
        frame.SetState(UIPartyUnitFrame.State.Normal);
        Assert.Equal(new[] { false, false, false }, new[] { resting.activeSelf, combat.activeSelf, offline.activeSelf });

        var sprite = Sprite.Create(null, new Rect(0, 0, 8, 8), Vector2.zero);
        frame.SetUnitName("Ana");
        frame.SetUnitLevel(7);
        frame.SetAvatar(sprite);
        Assert.Equal("Ana", name.text);
        Assert.Equal("7", level.text);
        Assert.Same(sprite, avatar.sprite);
    }

    [Fact]
    public void SliderAddRemove_StepsClamped_AndPercentText()
    {
        var slider = Make<Slider>();
        slider.value = 0.95f;
        var buttons = Make<UISliderAddRemove>();
        buttons.m_Slider = slider;
        buttons.m_Amount = 0.1f;
        // 0.95 + 0.1 is clamped to the slider's maximum of 1; two removes then bring it to 0.8.
        buttons.Add();
        Assert.Equal(1f, slider.value);
        buttons.Remove();
        buttons.Remove();
        Assert.Equal(0.8f, slider.value, 4);

        var text = Make<Text>();
        var percent = Make<UIFillToPercentText>();
        Set(percent, "m_TargetText", text);
        // 0.456 becomes 45.6 and rounds to 46; the "%" is added only while m_AppendSymbol is true.
        percent.SetText(0.456f);
        Assert.Equal("46%", text.text);
        Set(percent, "m_AppendSymbol", false);
        percent.SetText(0.456f);
        Assert.Equal("46", text.text);
    }
}

/*
 * Checks the visual and helper components that the scenes carry. These include vertex effects on
 * text (gradients and an eight-pass outline), colour presets, touch zones, the camera fader, named
 * and on-enable callbacks, the particle pool and particles that run in unscaled time. Most tests
 * launch the game, find a component by its object, then either read the mesh it produced or call
 * its vertex modifier on a hand-built vertex list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class EffectsTests : IDisposable
{
    private readonly Game game = new Game();

    public void Dispose() { game.Dispose(); }

    /// <summary>
    /// Takes the first Text whose object has this name and throws if none exists.
    /// </summary>
    private static Text Label(string name)
    {
        return Object.FindObjectsOfType<Text>().First(t => t.name == name);
    }

    /// <summary>
    /// Builds an opaque grey, used to express the black-to-white gradient ends.
    /// </summary>
    private static Color32 Grey(byte level) { return new Color32(level, level, level, 255); }

    [Fact]
    public void TitleText_GetsItsGradientThenEightOutlinePassesWhenDrawn()
    {
        game.Launch();
        List<UIVertex> mesh = Label("Title").mesh;
        // The 6 vertices of the glyph quad plus 8 outline copies of 6 vertices each give 54.
        Assert.Equal(54, mesh.Count);

        // The untouched glyphs come last, coloured black at the bottom and white at the top.
        Assert.All(mesh.Skip(48), v => Assert.Equal(v.position.y == 0 ? Grey(0) : Grey(255), v.color));
        // The outline copies come first, all drawn in half-transparent black.
        Assert.All(mesh.Take(48), v => Assert.Equal(new Color32(0, 0, 0, 128), v.color));
        // The first outline pass sits one unit right of and one unit below the original vertex it
        // copies.
        Assert.Equal(new Vector3(1, -1, 0), mesh[0].position - mesh[48].position);
        // The last copy of the last vertex is one unit above it, so the passes go around the
        // glyph.
        Assert.Equal(new Vector3(0, 1, 0), mesh[47].position - mesh[53].position);
    }

    [Fact]
    public void Gradient_MixesItsColoursByHeightAndTintsTheVertexColour()
    {
        game.Launch();
        // Three vertices at heights 0, 40 and 80 are magenta. The bottom one becomes black, the
        // middle one gets half of each channel (128), and the top one keeps the full tint.
        List<UIVertex> vertices = new[] { 0f, 40f, 80f }
            .Select(y => new UIVertex { position = new Vector3(0, y, 0), color = new Color32(255, 0, 255, 255) }).ToList();
        Label("Title").GetComponent<Gradient>().ModifyVertices(vertices);
        Assert.Equal(new[] { new Color32(0, 0, 0, 255), new Color32(128, 0, 128, 255), new Color32(255, 0, 255, 255) },
            vertices.Select(v => v.color));
    }

    [Fact]
    public void NicerOutline_KeepsItsAlphaFromTheGraphicAndScalesWithBestFit()
    {
        game.Launch();
        Text score = Label("ScoreBottom");
        NicerOutline outline = score.GetComponent<NicerOutline>();
        List<UIVertex> vertices = Enumerable.Repeat(new UIVertex { color = new Color32(255, 255, 255, 128) }, 6).ToList();
        outline.ModifyVertices(vertices);
        // Six input vertices grow to 54, the same 6 + 8 × 6 layout as the title.
        Assert.Equal(54, vertices.Count);
        // While the graphic's alpha is used, the input alpha of 128 comes out as 64.
        Assert.Equal(64, vertices[0].color.a);

        outline.useGraphicAlpha = false;
        score.resizeTextForBestFit = true;
        score.fontSize = 23;
        score.resizeTextMaxSize = 25;
        vertices = Enumerable.Repeat(new UIVertex { color = new Color32(255, 255, 255, 128) }, 6).ToList();
        outline.ModifyVertices(vertices);
        // With the graphic's alpha off, the vertex keeps its own 128.
        Assert.Equal(128, vertices[0].color.a);
        // With best fit on, font size 23 and a maximum of 25, the first copy's x offset is scaled
        // to 23/24.
        Assert.Equal(23f / 24f, vertices[0].position.x, 4);
    }

    [Fact]
    public void Gradient2_BlendsVerticallyOrHorizontallyAndOffsetMovesTheBlend()
    {
        game.Launch();
        FinishWindow finish = GameplayManager.Instance.gameWindows.finishWindow;
        List<UIVertex> top = finish.playerTopTitleText.mesh, bottom = finish.playerBottom_TitleText.mesh;
        Assert.Equal(4, top.Count);
        // The top title blends by height and the bottom title by width: black where the coordinate
        // is 0, white elsewhere.
        Assert.All(top, v => Assert.Equal(v.position.y == 0 ? Grey(0) : Grey(255), v.color));
        Assert.All(bottom, v => Assert.Equal(v.position.x == 0 ? Grey(0) : Grey(255), v.color));

        finish.playerTopTitleText.GetComponent<Gradient_2>().Offset = 0.5f;
        finish.playerTopTitleText.Rebuild();
        // An offset of 0.5 shifts the blend, so the top vertices reach only grey 127 instead of
        // white. A rebuild is needed before the mesh shows the new offset.
        Assert.All(finish.playerTopTitleText.mesh, v => Assert.Equal(v.position.y == 0 ? Grey(0) : Grey(127), v.color));
    }

    [Fact]
    public void SceneEffects_PresetsTouchZonesFaderAndDragThreshold()
    {
        game.StartMatch("Easy", 3);
        ColorizedPresets colors = Object.FindObjectOfType<ColorizedPresets>();
        Material material = colors.presets[0].materialColors[0].material;
        Image background = colors.presets[0].images[0].image;
        // The match starts with the preset that names blue, applied to both the shared material
        // and the background image.
        Assert.Equal(Color.blue, material.color);
        Assert.Equal("background_Blue", background.sprite.name);

        // No name matches: the first preset.
        colors.nameActivePresets = "Missing";
        // The copy runs its setup with a name that matches no preset, so it falls back to the
        // first preset, red. This changes the same material and image the original set.
        Object.Instantiate(colors);
        Assert.Equal(Color.red, material.color);
        Assert.Equal("background_Red", background.sprite.name);

        // Touch-zone graphics build no mesh but still take raycasts, so they are invisible yet
        // catch touches.
        Assert.All(Object.FindObjectsOfType<NonDrawingGraphic>(), g => Assert.True(g.mesh == null && g.raycastTarget));

        Animator fader = GameplayManager.Instance.cameraFader.animator;
        Assert.False(fader.GetBool("Black"));
        // Pausing darkens the camera through the fader's "Black" flag, and resuming clears it.
        game.Type("press Button_Pause");
        Assert.True(fader.GetBool("Black"));
        game.Type("press Button_Resume");
        Assert.False(fader.GetBool("Black"));

        // A drag must move 20 pixels before the event system treats it as a drag.
        Assert.Equal(20, EventSystem.current.pixelDragThreshold);
    }

    [Fact]
    public void Callbacks_CustomRunsTheFirstNameIgnoringCaseAndOnEnableRunsEachTime()
    {
        game.Launch();
        GameObject item = new GameObject("Item");
        Animator animator = item.AddComponent<Animator>();
        OnCustomCallback custom = item.AddComponent<OnCustomCallback>();
        // Two entries share the name "Glow", each firing a different trigger, so the test can see
        // which one runs.
        custom.callbacks = new[] { "first", "second" }.Select(trigger =>
        {
            MyCallbackItem entry = new MyCallbackItem { name = "Glow", callback = new UnityEvent() };
            entry.callback.AddPersistentListener(animator, "SetTrigger", trigger);
            return entry;
        }).ToArray();
        // "gLOW" matches "Glow" despite case, and only the first entry fires. "Other" matches
        // nothing and does nothing.
        custom.CustomCallback("gLOW");
        custom.CustomCallback("Other");
        Assert.Equal(new[] { "first" }, animator.triggers);

        GameObject badge = GameplayManager.Instance.gameWindows.finishWindow.playerTop;
        badge.SetActive(false);
        badge.SetActive(true);
        badge.SetActive(false);
        badge.SetActive(true);
        // After the two re-enables the animator holds three "Win" triggers, so each enable fires
        // it again rather than only the first.
        Assert.Equal(3, badge.GetComponent<Animator>().triggers.Count(t => t == "Win"));
    }

    [Fact]
    public void ParticlePool_HandsOutFreeParticlesGrowsAndTakesThemBack()
    {
        game.Launch();
        ParticlePoolManager pool = ParticlePoolManager.Instance;
        // The pool starts with 20 particles. The 21st request grows it by one, because none is
        // free.
        Assert.Equal(20, pool.pooledObjects.Count);
        for (int i = 0; i < 21; i++)
        {
            pool.InstantiateParticle(new Vector3(1, 2, 0));
        }

        Assert.Equal(21, pool.pooledObjects.Count(p => p.activeSelf));
        // After 1.1 seconds every particle has finished and been returned.
        game.Type("wait 1.1");
        Assert.DoesNotContain(pool.pooledObjects, p => p.activeSelf);

        pool.willGrow = false;
        pool.pooledObjects.ForEach(p => p.SetActive(true));
        // With growth off and every particle busy, asking for one yields null.
        Assert.Null(pool.GetPooledObject());
        // Returns every particle to the pool at once.
        pool.PlaceAllEndPool();
        Assert.DoesNotContain(pool.pooledObjects, p => p.activeSelf);
    }

    [Fact]
    public void UnscaledTimeParticle_KeepsParticlesRunningWhilePaused()
    {
        game.StartMatch("Easy", 3);
        ParticlePoolManager.Instance.InstantiateParticle(Vector3.zero);
        ParticleSystem particle = ParticlePoolManager.Instance.pooledObjects.First(p => p.activeSelf).GetComponent<ParticleSystem>();
        game.Type("press Button_Pause");
        float before = particle.time;
        game.Type("wait 0.5");
        // While paused, the particle still advances 0.5 seconds in 0.5 seconds of waiting.
        Assert.Equal(before + 0.5f, particle.time, 2);
    }
}

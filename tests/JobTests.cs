/*
 * One test for each job in shared/jobs.md, each through the scripts in a small scene, with the
 * related cases that the job's rules and branches rest on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Splines;
using Xunit;
using static UnityEngine.Host;

public class JobTests : Scene
{
    [Fact]
    public void LoadingMenuLoadsTheWorldOnlyOnAKeyAfterAllowContinue()
    {
        GameObject texts = null;
        MenuController menu = null;
        // Scene 0 is the menu, with its texts hidden until the world is ready. Scene 1 is the
        // world, which the test tells apart only by its AudioListener.
        Host.scenes.Add(() =>
        {
            texts = Make("Texts");
            texts.SetActive(false);
            menu = Make("Menu").AddComponent<MenuController>().Set("texts", texts);
        });
        Host.scenes.Add(() => Make("World").AddComponent<AudioListener>());
        Host.LoadScene(0);
        // Before AllowContinue, neither waiting nor a Space press may leave the menu. The texts
        // stay hidden, the same menu is still found, and the load is logged as held at 0.9, where
        // it stays while activation is not allowed.
        Host.Run(0.2f);
        Press(KeyCode.Space);
        Host.Run(0.2f);
        Assert.False(texts.activeSelf);
        Assert.Same(menu, Object.FindObjectOfType<MenuController>());
        Assert.Contains("[load progress]: 0.9", log.ToString());

        // After AllowContinue, one Space press both shows the texts and finishes the load: the
        // menu object is gone and the world's AudioListener is present.
        menu.AllowContinue();
        Press(KeyCode.Space);
        Assert.True(texts.activeSelf);
        Assert.Null(Object.FindObjectOfType<MenuController>());
        Assert.NotNull(Object.FindObjectOfType<AudioListener>());
    }

    [Fact]
    public void WalkingMovesAlongTheFacingClampedAndTurnsWithMouseX()
    {
        PlayerMovement player = Make("Player").AddComponent<PlayerMovement>();
        // Starting at the origin, one second of full Vertical input ends 1.4 units along z, so
        // walking covers 1.4 units a second.
        Input.SetAxis("Vertical", 1);
        Host.Run(1);
        Near(new Vector3(0, 0, 1.4f), player.transform.position);

        Input.SetAxis("Vertical", 0);
        // One frame of Mouse X at 45 must yaw the player to 90 degrees, so it then faces +x.
        Input.SetAxis("Mouse X", 45);
        Host.Frame();
        Assert.Equal(90, player.transform.localEulerAngles.y, 3);

        Input.SetAxis("Mouse X", 0);
        // Facing +x, forward plus right is (1, 0, -1). Clamped to length 1 and walked for a second
        // at 1.4, that moves 1.4/√2 ≈ 0.99 each way, from (0, 0, 1.4) to (0.99, 0, 0.41).
        // Unclamped, dir would have length √2 and the player would end farther off.
        Input.SetAxis("Vertical", 1);
        Input.SetAxis("Horizontal", 1);
        Host.Run(1);
        Near(new Vector3(0.99f, 0, 0.41f), player.transform.position, 0.01f);
        Assert.Equal(1, player.dir.magnitude, 3);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void FootstepsPlayTheSetUnderThePlayerNeverTheSameClipTwice()
    {
        Color grass = new Color(0, 1, 0), stone = new Color(0.5f, 0.5f, 0.5f);
        Texture2D texture = new Texture2D(3, 1);
        texture.SetPixel(0, 0, grass);
        texture.SetPixel(1, 0, stone);
        texture.SetPixel(2, 0, Color.red);
        // The 10-wide ground spans x from -5 to 5, so each texture pixel covers a third of it:
        // grass west of -5/3, stone up to 5/3, red beyond.
        GameObject ground = Make("Ground", 0, -0.5f, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(10, 1, 10);
        ground.AddComponent<Renderer>().material.mainTexture = texture;
        GameObject player = Make("Player", -4.5f, 1, 0);
        PlayerMovement pm = player.AddComponent<PlayerMovement>();
        // Two sets, grass and stone, each with two 0.3-second clips; red has no set.
        FootstepSetScriptable[] sets = new[] { grass, stone }.Select((c, i) => new FootstepSetScriptable
        {
            name = i == 0 ? "grass" : "stone",
            setColor = c,
            audioClips = new[] { Clip(i == 0 ? "grass1" : "stone1", 0.3f), Clip(i == 0 ? "grass2" : "stone2", 0.3f) }
        }).ToArray();
        player.AddComponent<PlayerFootsteps>().Set("pm", pm).Set("stepSource", player.AddComponent<AudioSource>()).Set("soundSets", sets);

        // Standing still for 100 frames must play no step.
        Assert.Empty(Enumerable.Range(0, 100).SelectMany(i => Step()));
        Input.SetAxis("Horizontal", 1);
        List<(float x, string clip)> steps = new List<(float, string)>();
        // Walking east for 300 frames from x = -4.5 crosses all three thirds. The last word of
        // each audio line is its clip, and it is paired with where the player stood in that frame.
        for (int i = 0; i < 300; i++)
        {
            steps.AddRange(Step().Select(line => (player.transform.position.x, line.Split(' ').Last())));
        }
        Assert.Equal(8, steps.Count);
        // West third grass, the rest stone: the red east third has no set and keeps stone.
        Assert.All(steps, s => Assert.StartsWith(s.x < -5 / 3f ? "grass" : "stone", s.clip));
        // At least one step must land in the red third, so that the kept set is actually
        // exercised.
        Assert.Contains(steps, s => s.x > 5 / 3f);
        // Each clip must differ from the one before it, which, with two clips a set, means steps
        // alternate while on one ground.
        Assert.All(steps.Skip(1).Zip(steps), p => Assert.NotEqual(p.First.clip, p.Second.clip));

        // A walker whose first ground colour has no set plays nothing yet.
        GameObject red = Make("Red", 3, 1, 0);
        // This walker reads walking from the player's movement, which still has Horizontal input.
        // Its own position stays at x = 3, over red, where no set matches.
        red.AddComponent<PlayerFootsteps>().Set("pm", pm).Set("stepSource", red.AddComponent<AudioSource>()).Set("soundSets", sets);
        Assert.DoesNotContain(Enumerable.Range(0, 50).SelectMany(i => Step()), line => line.Contains("Red"));
    }

    [Fact]
    public void OcclusionIsTheShareOfClearRays()
    {
        // The player's own collider is not on the blocking layer, 6.
        Make("Player", 0, 1, 10).AddComponent<PlayerSpacialAudio>().gameObject.AddComponent<BoxCollider>();
        // With no blocker every ray is clear and the expected volume is 1.01. The later checks fit
        // 0.01 plus the share of clear rays.
        GameObject emitter = Make("Emitter", 0, 1, 0);
        AudioSource source = emitter.AddComponent<AudioSource>();
        emitter.AddComponent<AudioBlocking>().Set("source", source);
        Host.Frame();
        Assert.Equal(1.01f, source.volume, 4);

        // A 0.3-wide wall at x = 0.4 covers x 0.25 to 0.55 halfway from emitter to player, just
        // off the centre line. A volume of 0.61 means 60% of the rays stay clear.
        GameObject wallObject = Make("Wall", 0.4f, 1, 5);
        wallObject.layer = 6;
        BoxCollider wall = wallObject.AddComponent<BoxCollider>();
        wall.size = new Vector3(0.3f, 2, 0.2f);
        Host.Frame();
        Assert.Equal(0.61f, source.volume, 4);

        // Widened to 2, the wall spans x -0.6 to 1.4 and blocks every ray, leaving 0.01.
        wall.size = new Vector3(2, 2, 0.2f);
        Host.Frame();
        Assert.Equal(0.01f, source.volume, 4);
    }

    [Fact]
    public void CrossfadeSliderSplitsTheVolume()
    {
        GameObject slider = Make("Slider");
        AudioSource a = slider.AddComponent<AudioSource>(), b = Make("B").AddComponent<AudioSource>();
        // A slider value f of 0.25 gives A a volume of f and B a volume of 1 - f.
        slider.AddComponent<AudioLerpTest>().Set("f", 0.25f).Set("sourceA", a).Set("sourceB", b);
        Host.Frame();
        Assert.Equal(0.25f, a.volume);
        Assert.Equal(0.75f, b.volume);
    }

    [Fact]
    public void AudioZonePlacesTheSourceOnTheOutlineAndBlendsInside()
    {
        // The outline is a 10 by 10 square at height 3, and the player starts outside it at x =
        // 20.
        Transform player = Make("Player", 20, 0, 0).AddComponent<PlayerSpacialAudio>().transform;
        GameObject zone = Make("Zone");
        LineRenderer outline = zone.AddComponent<LineRenderer>();
        outline.positionCount = 4;
        outline.SetPosition(0, new Vector3(-5, 3, -5));
        outline.SetPosition(1, new Vector3(5, 3, -5));
        outline.SetPosition(2, new Vector3(5, 3, 5));
        outline.SetPosition(3, new Vector3(-5, 3, 5));
        AudioSource source = Make("ZoneSource", 0, 0, 0, zone.transform).AddComponent<AudioSource>();
        source.spread = 60;
        AudioMixerGroup group = new AudioMixerGroup { name = "Ambience" };
        zone.AddComponent<AudioZone>().Set("source", source).Set("clip", Clip("wind", 5)).Set("mixerGroup", group);
        // On start the zone plays its clip once through the given mixer group. It puts the source
        // on the outline point nearest the player, (5, 0, 0), with y at 0 rather than the
        // outline's 3.
        Assert.Equal("[audio] ZoneSource plays wind on Ambience", Assert.Single(Step()));
        Near(new Vector3(5, 0, 0), source.transform.position);

        // Inside the zone at x = 4.5, the source is expected halfway between the player and the
        // edge at 5, which is 4.75, and its spread widens from 60 to 210.
        player.position = new Vector3(4.5f, 0, 0);
        Host.Frame();
        Near(new Vector3(4.75f, 0, 0), source.transform.position);
        Assert.Equal(210, source.spread, 3);
        Assert.DoesNotContain("NoPositions", log.ToString());

        // An AudioZone whose LineRenderer has no positions must log NoPositions.
        Make("Empty").AddComponent<LineRenderer>().gameObject.AddComponent<AudioZone>().Set("source", Make("S").AddComponent<AudioSource>());
        Host.Frame();
        Assert.Contains("NoPositions", log.ToString());
    }

    [Fact]
    public void IntervalPlayerPlaysRandomClipsOneAfterAnother()
    {
        // The source starts out looping; the interval player is expected to turn both loop and
        // playOnAwake off.
        AudioSource source = Make("Birds").AddComponent<AudioSource>();
        source.loop = true;
        source.gameObject.AddComponent<IntervalPlayer>().Set("source", source).Set("waitTimeMin", 0.2f).Set("waitTimeMax", 0.4f)
            .Set("audioClips", new[] { Clip("a", 1), Clip("b", 1) });
        List<(int frame, string line)> plays = new List<(int, string)>();
        for (int i = 0; i < 600; i++)
        {
            plays.AddRange(Step().Select(line => (i, line)));
        }
        Assert.False(source.loop || source.playOnAwake);
        // Each gap between plays must be 60 to 71 frames, which the test pairs with a one-second
        // clip plus a wait of 0.2 to 0.4 seconds. Both clips must be heard over the run.
        Assert.InRange(plays.Count, 9, 11);
        Assert.All(plays.Skip(1).Zip(plays), p => Assert.InRange(p.First.frame - p.Second.frame, 60, 71));
        Assert.Equal(2, plays.Select(p => p.line).Distinct().Count());
    }

    [Fact]
    public void RandomSoundPlayerMovesEachSourceNearARandomPosition()
    {
        // There are two spots, at x = 10 and x = -10, both at height 3.
        Transform spots = Make("Spots").transform;
        Make("East", 10, 3, 0, spots);
        Make("West", -10, 3, 0, spots);
        AudioSource[] sources = { Make("S1").AddComponent<AudioSource>(), Make("S2").AddComponent<AudioSource>() };
        Make("Random").AddComponent<RandomSoundPlayer>().Set("sources", sources).Set("audioClips", new[] { Clip("a", 1), Clip("b", 1) })
            .Set("positionsParent", spots).Set("positionOffset", 2f);
        List<(string line, Vector3 at)> plays = new List<(string, Vector3)>();
        for (int i = 0; i < 300; i++)
        {
            // Each line is matched to its source by name and paired with that source's position in
            // the frame it played.
            plays.AddRange(Step().Select(line => (line, sources.First(s => line.Contains(s.name + " ")).transform.position)));
        }
        foreach (AudioSource source in sources)
        {
            List<Vector3> spotsHeard = plays.Where(p => p.line.Contains(source.name + " ")).Select(p => p.at).ToList();
            // Each source plays 4 to 6 times, each time at exactly y = 3 and within positionOffset
            // 2 of a spot in x and z.
            Assert.InRange(spotsHeard.Count, 4, 6);
            Assert.All(spotsHeard, at => Assert.True(at.y == 3 && System.MathF.Abs(System.MathF.Abs(at.x) - 10) <= 2 && System.MathF.Abs(at.z) <= 2, at.ToString()));
        }
    }

    [Fact]
    public void RiverLineFollowsThePlayerAlongTheSplineAndCrossfades()
    {
        // The player is tagged Player and stands 3 off a straight spline that runs 20 units along
        // x.
        Transform player = Make("Player", 7, 0, 3).transform;
        player.gameObject.tag = "Player";
        SplineContainer spline = Make("Spline").AddComponent<SplineContainer>();
        spline.knots = new[] { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(20, 0, 0) };
        AudioSource a = Make("A").AddComponent<AudioSource>(), b = Make("B").AddComponent<AudioSource>();
        RiverLine river = Make("River").AddComponent<RiverLine>().Set("spline", spline).Set("resolution", 4).Set("sourceA", a).Set("sourceB", b);
        // The river is put at the nearest spline point, (7, 0, 0). At 7/20 = 0.35 along the
        // spline, A gets 0.35 and B gets 0.65.
        Host.Frame();
        Near(new Vector3(7, 0, 0), river.transform.position);
        Assert.Equal(0.35f, a.volume, 4);
        Assert.Equal(0.65f, b.volume, 4);

        // Nearer the later point of its segment: the reversed branch, easing rather than snapping.
        player.position = new Vector3(13, 0, 3);
        // After one frame the river sits between x 7.1 and 7.5. After five more seconds it is at
        // (13, 0, 0), with A at 13/20 = 0.65.
        Host.Frame();
        Assert.InRange(river.transform.position.x, 7.1f, 7.5f);
        Host.Run(5);
        Near(new Vector3(13, 0, 0), river.transform.position, 0.01f);
        Assert.Equal(0.65f, a.volume, 2);
    }

    [Fact]
    public void SplineSamplingCopiesTheMarkerAtEachSample()
    {
        // The spline sits at z = 5 with local knots, so the world points are the knots shifted 5
        // in z. Its two 10-long legs make it 20 long.
        SplineContainer spline = Make("Spline", 0, 0, 5).AddComponent<SplineContainer>();
        spline.knots = new[] { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(10, 0, 10) };
        GameObject marker = Make("Marker");
        marker.AddComponent<Renderer>();
        spline.gameObject.AddComponent<SplineTesting>().Set("spline", spline).Set("resolution", 4).Set("testObj", marker);
        // Resolution 4 samples t = 0, 0.25, 0.5, 0.75 and 1, and those five values are logged. At
        // 0, 5, 10, 15 and 20 units along the path they give the five expected positions, the last
        // two on the second leg.
        Host.Frame();
        List<GameObject> copies = Host.objects.Where(o => o.name == "Marker(Clone)").ToList();
        Assert.Equal(new[] { "(0.00, 0.00, 5.00)", "(5.00, 0.00, 5.00)", "(10.00, 0.00, 5.00)", "(10.00, 0.00, 10.00)", "(10.00, 0.00, 15.00)" },
            copies.Select(c => c.transform.position.ToString()));
        // Each copy is a clone of the marker and keeps its Renderer.
        Assert.All(copies, c => Assert.NotNull(c.GetComponent<Renderer>()));
        Assert.Equal("0 0.25 0.5 0.75 1", string.Join(" ", log.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries)));
    }

    [Fact]
    public void JetFliesOverThenSetsOffTheBomb()
    {
        // Under this seed, two integer draws from -1 to 1 would both be 0; the direction must not be.
        Random.InitState(4);
        GameObject player = Make("Player", 5, 0, 5);
        player.AddComponent<PlayerFootsteps>().Set("pm", player.AddComponent<PlayerMovement>());
        GameObject bomb = Make("Bomb");
        bomb.SetActive(false);
        PauseMenu pause = Make("Pause").AddComponent<PauseMenu>().Set("mainPart", Make("Main"));
        AudioSource sound = Make("Jet", 0, 30, 0).AddComponent<AudioSource>();
        sound.clip = Clip("flyover", 2);
        sound.gameObject.AddComponent<Jet>().Set("audioSource", sound).Set("bomb", bomb).Set("pauseMenu", pause)
            .Set("waitTime", 1f).Set("explosionTime", 1f).Set("speed", 10f).Set("spawnDistance", 100f);
        // Within 51 frames the flyover plays exactly once. It plays from 30 above the player and
        // 99 to 100 away across the ground, against a spawnDistance of 100.
        List<string> plays = Enumerable.Range(0, 51).SelectMany(i => Step()).ToList();
        Assert.Equal("[audio] Jet plays flyover", Assert.Single(plays));
        Vector3 offset = sound.transform.position - player.transform.position;
        Assert.Equal(30, offset.y);
        Assert.InRange(new Vector3(offset.x, 0, offset.z).magnitude, 99, 100);

        // The bomb stays hidden for 2.9 more seconds and must be shown by 3.1. At that point the
        // pause menu's endSequence is set and the Jet object is gone.
        Host.Run(2.9f);
        Assert.False(bomb.activeSelf);
        Host.Run(0.2f);
        Assert.True(bomb.activeSelf && pause.endSequence);
        Assert.Null(Object.FindObjectOfType<Jet>());
    }

    [Fact]
    public void BombFadesTheMainVolumeToSilence()
    {
        AudioMixer mixer = new AudioMixer();
        mixer.SetFloat("MainVolume", 0);
        Make("Bomb").AddComponent<Bomb>().Set("mainGroup", mixer);
        float Volume()
        {
            mixer.GetFloat("MainVolume", out float volume);
            return volume;
        }
        // MainVolume is still 0 after 1.5 seconds, about -40 after 3.5 seconds and -80 after 5.5
        // seconds.
        Host.Run(1.5f);
        Assert.Equal(0, Volume());
        Host.Run(2);
        Assert.InRange(Volume(), -40.6f, -39.4f);
        Host.Run(2);
        Assert.Equal(-80, Volume());
    }

    [Fact]
    public void PauseMenuStopsTimeAndShowsTheRightText()
    {
        PlayerMovement player = Make("Player").AddComponent<PlayerMovement>();
        GameObject mainPart = Make("Main"), mainText = Make("Text", 0, 0, 0, mainPart.transform), endText = Make("End", 0, 0, 0, mainPart.transform);
        PauseMenu pause = Make("Pause").AddComponent<PauseMenu>().Set("mainPart", mainPart).Set("mainText", mainText).Set("endText", endText);
        AudioSource birds = Make("Birds").AddComponent<AudioSource>();
        birds.gameObject.AddComponent<IntervalPlayer>().Set("source", birds).Set("audioClips", new[] { Clip("a", 0.5f) });
        Input.SetAxis("Vertical", 1);
        // One frame in, with Vertical at 1, the pause panel must already be hidden.
        Step();
        Assert.False(mainPart.activeSelf);

        // Escape pauses the game. For 100 frames no audio line appears and the player stays put
        // although Vertical is still 1. Time scale is 0, audio is paused, the cursor is shown and
        // confined, and the main text is up.
        Press(KeyCode.Escape);
        Vector3 at = player.transform.position;
        Assert.Empty(Enumerable.Range(0, 100).SelectMany(i => Step()));
        Assert.Equal(at, player.transform.position);
        Assert.True(Time.timeScale == 0 && AudioListener.pause && Cursor.visible && mainPart.activeSelf && mainText.activeSelf && !endText.activeSelf);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);

        // A second Escape undoes all of that: within 50 frames audio plays again and the player
        // has walked on.
        Press(KeyCode.Escape);
        Assert.NotEmpty(Enumerable.Range(0, 50).SelectMany(i => Step()));
        Assert.True(Time.timeScale == 1 && !AudioListener.pause && !Cursor.visible && !mainPart.activeSelf);
        Assert.True(player.transform.position.z > at.z);

        // With endSequence set, pausing shows the end text instead of the main text.
        pause.endSequence = true;
        Press(KeyCode.Escape);
        Assert.True(endText.activeSelf && !mainText.activeSelf);

        // QuitGame stops the host's loop, so running for another second adds no frame.
        pause.QuitGame();
        int frame = Host.frame;
        Host.Run(1);
        Assert.Equal(frame, Host.frame);
    }

    [Fact]
    public void EnteringAnotherTilesTriggerMakesItTheMainTile()
    {
        // Three tiles sit at x 0, 10 and -10, each with an 8 by 4 by 8 trigger child pointing back
        // at its TileGround. The tile at 10 starts inactive.
        Transform[] tiles = new[] { 0, 10, -10 }.Select(x =>
        {
            GameObject tile = Make("Tile" + x, x, 0, 0);
            TileGround ground = tile.AddComponent<TileGround>();
            BoxCollider trigger = Make("Trigger" + x, x, 0, 0, tile.transform).AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = new Vector3(8, 4, 8);
            trigger.gameObject.AddComponent<TileQuadrant>().Set("tile", ground);
            return tile.transform;
        }).ToArray();
        tiles[1].gameObject.SetActive(false);
        // On the first frame the neighbours are placed 10 either side of tile 0 at x = 0. Tile 1
        // moves from 10 to -10 and is re-enabled, and tile 2 moves to 10.
        Make("Tiles").AddComponent<TileManager>().Set("tiles", tiles).Set("size", 5f).Set("movePos", new[] { new Vector3Int(-1, 0, 0), new Vector3Int(1, 0, 0) });
        GameObject player = Make("Player", 0, 1, 0);
        // The Rigidbody and trigger collider let the player set off the tiles' triggers.
        player.AddComponent<Rigidbody>();
        player.AddComponent<BoxCollider>().isTrigger = true;
        Host.Frame();
        Assert.Equal(new[] { 0f, -10, 10 }, tiles.Select(t => t.position.x));
        Assert.True(tiles[1].gameObject.activeSelf);

        // At x = 7 the player is inside tile 2's trigger, which spans 6 to 14, so tile 2 becomes
        // the main tile. The others are then placed 10 either side of it: tile 0 stays at 0, and
        // tile 1 moves to 20 with its trigger child.
        player.transform.position = new Vector3(7, 1, 0);
        Host.Run(0.1f);
        Assert.Equal(new[] { 0f, 20, 10 }, tiles.Select(t => t.position.x));
        Assert.Equal(20, tiles[1].GetChild(0).position.x);
    }
}

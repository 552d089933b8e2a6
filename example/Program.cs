/*
 * The start: does the engine's part. It gives the host the loading menu (scene 0) and the world
 * (scene 1), built in code as the scene files would be, then plays them as a player would. Audio
 * lines and a status line each second go to standard output, Debug lines to standard error.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Splines;
using static UnityEngine.Host;

// These two colours are written into each tile's texture pixels and are also the setColor of the
// grass and stone footstep sets, so both places hold the same values.
Color grass = new Color(0.2f, 0.6f, 0.2f), stone = new Color(0.5f, 0.5f, 0.5f);
// These fields are filled in while a scene is built and are read later by Status and by the script
// at the end. Loading a scene destroys the objects but leaves these references in place.
MenuController menu = null;
PlayerMovement player = null;
AudioSource steps = null, blocked = null, zoneSource = null, riverA = null, riverB = null, sliderA = null, sliderB = null;
AudioMixer mixer = null;
PauseMenu pause = null;
TileGround[] tiles = null;

// The clip is mono at 44100 samples a second, so its length comes back as the number of seconds
// asked for. For example, 0.3 s gives 13230 samples, and 13230 / 44100 is 0.3.
AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
// Names are numbered from 1, so Clips("bird", 3, 1.5f) gives bird1, bird2 and bird3.
AudioClip[] Clips(string name, int count, float seconds) => Enumerable.Range(1, count).Select(i => Clip(name + i, seconds)).ToArray();

AudioSource Source(string name, float x, float y, float z, Transform parent = null) => Make(name, x, y, z, parent).AddComponent<AudioSource>();

FootstepSetScriptable Set(string name, Color color) => new FootstepSetScriptable { name = name, setColor = color, audioClips = Clips(name, 3, 0.3f) };

// A ground tile 10 wide: grass on its west half, stone on its east half, and an inset trigger.
TileGround Tile(int i, float x, float z, FootstepSetScriptable set)
{
    GameObject tile = Make("Tile" + i, x, 0, z);
    BoxCollider ground = tile.AddComponent<BoxCollider>();
    // The box is 1 high and its centre is lowered by 0.5, so its top face lies at y 0, where the
    // player's feet start.
    ground.center = new Vector3(0, -0.5f, 0);
    ground.size = new Vector3(10, 1, 10);
    Texture2D texture = new Texture2D(2, 1);
    texture.SetPixel(0, 0, grass);
    texture.SetPixel(1, 0, stone);
    tile.AddComponent<Renderer>().material.mainTexture = texture;
    tile.AddComponent<FootstepArea>().soundSet = set;
    TileGround tileGround = tile.AddComponent<TileGround>();
    GameObject trigger = Make("Trigger" + i, x, 0, z, tile.transform);
    BoxCollider box = trigger.AddComponent<BoxCollider>();
    box.isTrigger = true;
    // The trigger is centred on the tile and is 1 short of each edge. Its height runs from y -2 to
    // 2, so it overlaps the player's feet box. The player's object holds a Rigidbody, which lets
    // Host send OnTriggerEnter.
    box.size = new Vector3(8, 4, 8);
    trigger.AddComponent<TileQuadrant>().Set("tile", tileGround);
    return tileGround;
}

void BuildMenu()
{
    GameObject texts = Make("Texts", 0, 0, 0);
    texts.SetActive(false);
    // Scene index 1 is BuildWorld, because the scenes are added to Host.scenes in the order menu,
    // then world.
    menu = Make("Menu", 0, 0, 0).AddComponent<MenuController>().Set("sceneIndex", 1).Set("texts", texts);
}

void BuildWorld()
{
    GameObject body = Make("Player", 0, 1, 0);
    body.tag = "Player";
    Rigidbody rb = body.AddComponent<Rigidbody>();
    BoxCollider feet = body.AddComponent<BoxCollider>();
    // The body sits at y 1, so this trigger spans y 0 to 2, from the ground up.
    feet.isTrigger = true;
    feet.size = new Vector3(0.5f, 2, 0.5f);
    player = body.AddComponent<PlayerMovement>().Set("rb", rb);
    steps = body.AddComponent<AudioSource>();
    FootstepSetScriptable grassSet = Set("grass", grass), stoneSet = Set("stone", stone);
    body.AddComponent<PlayerFootsteps>().Set("pm", player).Set("rb", rb).Set("stepSource", steps).Set("soundSets", new[] { grassSet, stoneSet });
    body.AddComponent<PlayerSpacialAudio>();
    AudioListener listener = body.AddComponent<AudioListener>();

    Vector3Int[] around = { new(-1, 0, -1), new(0, 0, -1), new(1, 0, -1), new(-1, 0, 0), new(1, 0, 0), new(-1, 0, 1), new(0, 0, 1), new(1, 0, 1) };
    // Prepend puts the centre tile first at tiles[0], so tiles[i + 1] sits at around[i]. Even
    // indices get grass and odd ones get stone. For example, tile 1 at (-10, 0, -10) is stone and
    // tile 4 at (-10, 0, 0) is grass.
    tiles = around.Prepend(new Vector3Int(0, 0, 0)).Select((p, i) => Tile(i, p.x * 10, p.z * 10, i % 2 == 0 ? grassSet : stoneSet)).ToArray();
    // movePos gets the same neighbour array that placed tiles 1 to 8.
    Make("Tiles", 0, 0, 0).AddComponent<TileManager>().Set("tiles", tiles.Select(t => t.transform).ToArray()).Set("size", 5f).Set("movePos", around);

    blocked = Source("Blocked", 0, 1, 20);
    blocked.gameObject.AddComponent<AudioBlocking>().Set("source", blocked);
    // The wall stands between the origin and the Blocked source at z 20, spanning x -0.2 to 0.8.
    // It lies on layer 6, and a raycast only counts it if its mask includes bit 6.
    GameObject wall = Make("Wall", 0.3f, 1, 16);
    wall.layer = 6;
    wall.AddComponent<BoxCollider>().size = new Vector3(1, 3, 0.5f);

    GameObject zone = Make("Zone", 30, 0, 5);
    LineRenderer outline = zone.AddComponent<LineRenderer>();
    outline.positionCount = 4;
    // LineRenderer positions are local, so this square covers world x 25 to 35 and z 0 to 10
    // around the zone.
    new[] { new Vector3(-5, 0, -5), new Vector3(5, 0, -5), new Vector3(5, 0, 5), new Vector3(-5, 0, 5) }.Select((p, i) => (p, i)).ToList().ForEach(q => outline.SetPosition(q.i, q.p));
    // The source is a child of the zone, so moving the zone moves the source with it.
    zoneSource = Source("ZoneSource", 30, 0, 5, zone.transform);
    zoneSource.loop = true;
    zone.AddComponent<AudioZone>().Set("source", zoneSource).Set("clip", Clip("wind", 8)).Set("mixerGroup", new AudioMixerGroup { name = "Ambience" });

    Make("Birds", -10, 2, 10).AddComponent<IntervalPlayer>().Set("source", Source("BirdSource", -10, 2, 10)).Set("audioClips", Clips("bird", 3, 1.5f));
    GameObject spots = Make("Spots", 0, 0, 0);
    // The spots are children of Spots, at world (10, 0, 10) and (-10, 0, 20).
    Make("Spot1", 10, 0, 10, spots.transform);
    Make("Spot2", -10, 0, 20, spots.transform);
    Make("Random", 0, 0, 0).AddComponent<RandomSoundPlayer>().Set("sources", new[] { Source("Crickets", 0, 0, 0), Source("Frogs", 0, 0, 0) }).Set("audioClips", Clips("critter", 2, 2f)).Set("positionsParent", spots.transform);

    SplineContainer river = Make("River", -15, 0, 0).AddComponent<SplineContainer>();
    river.knots = new[] { new Vector3(0, 0, -20), new Vector3(0, 0, 10), new Vector3(10, 0, 40) };
    GameObject riverSound = Make("RiverSound", 0, 0, 0);
    riverA = Source("RiverA", 0, 0, 0, riverSound.transform);
    riverB = Source("RiverB", 0, 0, 0, riverSound.transform);
    riverSound.AddComponent<RiverLine>().Set("spline", river).Set("resolution", 8).Set("sourceA", riverA).Set("sourceB", riverB);
    river.gameObject.AddComponent<SplineTesting>().Set("spline", river).Set("resolution", 4).Set("testObj", Make("Marker", 0, -10, 0));

    GameObject slider = Make("Slider", 5, 1, -5);
    sliderA = Source("SliderA", 5, 1, -5);
    sliderB = Source("SliderB", 5, 1, -5);
    slider.AddComponent<AudioLerpTest>().Set("f", 0.25f).Set("sourceA", sliderA).Set("sourceB", sliderB);

    GameObject mainPart = Make("PauseScreen", 0, 0, 0);
    GameObject mainText = Make("PauseText", 0, 0, 0, mainPart.transform), endText = Make("EndText", 0, 0, 0, mainPart.transform);
    pause = Make("PauseMenu", 0, 0, 0).AddComponent<PauseMenu>().Set("audioListener", listener).Set("mainPart", mainPart).Set("mainText", mainText).Set("endText", endText);
    mixer = new AudioMixer { name = "Main" };
    // A value is stored here so that Status can read one. GetFloat on a name that was never set
    // returns false and gives 0.
    mixer.SetFloat("MainVolume", 0);
    GameObject bomb = Make("Bomb", 0, 0, 0);
    bomb.AddComponent<Bomb>().Set("mainGroup", mixer);
    // While inactive, the bomb gets no Awake, Start or Update, because Frame only sends to objects
    // active in the hierarchy.
    bomb.SetActive(false);
    AudioSource jetSound = Source("Jet", 0, 30, 0);
    jetSound.clip = Clip("flyover", 10);
    jetSound.gameObject.AddComponent<Jet>().Set("audioSource", jetSound).Set("bomb", bomb).Set("pauseMenu", pause).Set("speed", 40f).Set("spawnDistance", 200f);
}

// gameTime adds scaled deltaTime, so frames run with timeScale at 0 add nothing. frames counts
// every frame.
float gameTime = 0;
int frames = 0;

// After each frame: adds up game time and prints the status line once a second.
void Status()
{
    gameTime += Time.deltaTime;
    // Run uses 0.02 s per unscaled frame, so 50 frames is one second. player is null while only
    // the menu is built, so nothing is printed then.
    if (++frames % 50 == 0 && player != null)
    {
        // This is the mean position of the nine tiles.
        Vector3 centre = tiles.Aggregate(Vector3.zero, (sum, t) => sum + t.transform.position) / tiles.Length;
        mixer.GetFloat("MainVolume", out float volume);
        Console.WriteLine($"t={gameTime:0.0} player={player.transform.position} step={steps.clip?.name} blocking={blocked.volume:0.00} zone={zoneSource.transform.position} spread={zoneSource.spread:0} "
            + $"river={riverA.volume:0.00}/{riverB.volume:0.00} slider={sliderA.volume:0.00}/{sliderB.volume:0.00} MainVolume={volume:0.0} tiles={centre} paused={Time.timeScale == 0}");
    }
}

// Run rounds seconds / 0.02 to a count of frames. For example, Play(0.1f) runs 5 frames and
// Play(23) runs 1150.
void Play(float seconds) => Host.Run(seconds, Status);

void Press(KeyCode key)
{
    // The key is held for exactly one frame and then released.
    Input.Hold(key);
    Play(Host.frameTime);
    Input.Release(key);
}

Host.scenes.Add(BuildMenu);
Host.scenes.Add(BuildWorld);
// This builds the menu now. Frame sends Awake and Start to its components on the first frame
// played.
Host.LoadScene(0);
// Frame raises any pending load's progress by 0.3 each frame, up to 0.9, so five frames give such
// a load enough time to reach it.
Play(0.1f);
// In the engine the menu's animation event calls AllowContinue once the loading holds at 0.9.
menu.AllowContinue();
Press(KeyCode.Space);
Input.SetAxis("Vertical", 1);
// The player moves forward for 250 frames.
Play(5);
Input.SetAxis("Mouse X", 0.9f);
Play(0.5f);
// Mouse X goes back to 0 after 25 frames so that the turn ends.
Input.SetAxis("Mouse X", 0);
Input.SetAxis("Horizontal", 1);
Play(4);
// Escape is pressed here, again after one second, and a third time after 23 more seconds. While
// timeScale is 0, gameTime does not advance.
Press(KeyCode.Escape);
Play(1);
Press(KeyCode.Escape);
Play(23);
Press(KeyCode.Escape);
Play(1);
// The pause menu's quit button.
pause.QuitGame();
// Run checks Host.quit before each frame, so if quitting has set it, this call runs no frames.
Play(1);
Console.WriteLine($"quit after {gameTime:0.0} s of game time");

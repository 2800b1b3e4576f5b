/*
 * Builds the scene, prints where its home spawn, tiles, gates and spawns stand, then reads
 * commands from standard input until it ends. Each command runs as one or more host frames and is
 * followed by one status line: frame count, room, player and camera positions, the title image,
 * the four stat indicator sprites, the player's strength and maxHP, and the live monsters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Plays the scene from typed commands, one a line: left/right/up/down N (hold that direction for
// N frames), fire (press Fire1 for one frame), wait N (N frames with no input).
var scene = new GameScene();
Console.WriteLine("home spawn " + At(scene.Manager.homeSpawn) + "; tiles " + Listed(GameObject.FindGameObjectsWithTag("tile"))
    + "; gates " + Listed(GameObject.FindGameObjectsWithTag("Gate")) + "; spawns " + Listed(GameObject.FindGameObjectsWithTag("Spawn")));

for (string line; (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    // A missing or unreadable count gives 1, and words after the second are ignored: "left 5" runs
    // five frames and "left x" runs one. A count of zero or less runs no frame but still prints
    // the status.
    int frames = words.Length > 1 && int.TryParse(words[1], out int n) ? n : 1;
    (float h, float v, string press)? input = words[0] switch
    {
        "left" => (-1, 0, null),
        "right" => (1, 0, null),
        "up" => (0, 1, null),
        "down" => (0, -1, null),
        "wait" => (0, 0, null),
        "fire" => (0, 0, "Fire1"),
        _ => null,
    };
    if (input == null)
    {
        Console.WriteLine("unknown command: " + line);
        continue;
    }
    // Fire ignores its count and runs a single frame, so the button is never held over several
    // frames.
    for (int i = 0; i < (input.Value.press == null ? frames : 1); i++)
        Host.Frame(input.Value.h, input.Value.v, input.Value.press);

    PlayerController pc = scene.Player.GetComponent<PlayerController>();
    Console.WriteLine($"frame {Host.frameCount} | room {scene.Manager.GetRoomID()} | player {At(scene.Player)} | camera {At(Camera.main.gameObject)}"
        + $" | title {(scene.Title.activeSelf ? scene.Title.GetComponent<SpriteRenderer>().sprite.name : "hidden")}"
        + $" | speed {Shown(0)} strength {Shown(1)} attacks {Shown(2)} health {Shown(3)} | strength {pc.strength} maxHP {pc.maxHP}"
        + " | monsters " + Listed(Host.Objects.Where(o => o.GetComponent<GaneshController>() != null || o.GetComponent<MonsterController>() != null)));
}

string Shown(int indicator) => scene.Stats.sprre[indicator].sprite.name;

static string Listed(IEnumerable<GameObject> objects) => string.Join(" ", objects.Select(o => o.name + At(o)));

static string At(GameObject o) => $"({o.transform.position.x:0.00}, {o.transform.position.y:0.00})";

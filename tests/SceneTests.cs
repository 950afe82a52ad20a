/*
 * Drives the example scene through Scene.Run commands and checks positions, rotations, label text
 * and which objects are in the scene. The static constructor starts the spell service once for the
 * whole class, and the instance constructor rebuilds the scene before each test, so every test
 * begins from a fresh Build at time zero. Parallel runs are turned off because the engine's object
 * list, routines, keys and time are static and shared by all tests. Many tests open with "wait 0",
 * a single frame that wakes and starts every script before the input that follows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests
{
    static SceneTests() => MagickService.Start();
    public SceneTests() => Scene.Build();
    /// <summary>
    /// Allows 0.01 per vector; euler angles come back between 0 and 360, so expected angles are
    /// written in that range.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f);
    static List<GameObject> Fireballs() => Engine.objects.FindAll(o => o.name == "Fireball(Clone)");

    [Fact]
    public void SignCopiesTheCameraRotation()
    {
        Scene.Run("turn 10 90 0");
        Near(new(10, 90, 0), Scene.Find("Sign").transform.rotation.eulerAngles);
    }

    [Fact]
    public void RoomIsTurnedInsideOut()
    {
        GameObject room = Scene.Find("Room");
        Mesh mesh = room.GetComponent<MeshFilter>().mesh;
        Vector3 normal = mesh.normals[0];
        int[] triangles = mesh.GetTriangles(0);
        // The normals and triangles are read before this frame, so the asserts check that
        // afterwards the first normal is negated and the first triangle's first two indices are
        // swapped, which reverses its winding, and that the same Mesh object is the collider's
        // mesh.
        Scene.Run("wait 0");
        Near(-normal, mesh.normals[0]);
        Assert.Equal(new[] { triangles[1], triangles[0], triangles[2] }, mesh.GetTriangles(0)[..3]);
        Assert.Same(mesh, room.GetComponent<MeshCollider>().sharedMesh);
    }

    [Fact]
    public void LabelKeepsOutOfNearerWalls()
    {
        // Turned 90 degrees about y, the camera faces +x, where the wall is 2 away, so the label
        // comes in from 3 to 2; facing +z, the wall is 5 away and 3 is kept.
        Scene.Run("turn 0 90 0");
        Assert.Equal(2, Scene.Find("Label").transform.localPosition.z, 3);
        Scene.Run("turn 0 0 0");
        Assert.Equal(3, Scene.Find("Label").transform.localPosition.z, 3);
    }

    [Fact]
    public void HandSwingAndSpaceThrowFireballs()
    {
        Scene.Run("wait 0");
        Scene.Run("hand 0 0 0.6");
        Scene.Run("key Space");
        foreach (string line in new[] { "hand 0 0 0.8", "wait 1", "hand 0 0 1", "wait 1", "hand 0 0 1.2" })
            Scene.Run(line);
        List<GameObject> fireballs = Fireballs();
        Assert.Equal(2, fireballs.Count);
        Near(new(0, 0, 0.3f), fireballs[0].transform.position);
        Near(new(0, 0, 0.6f), fireballs[1].transform.position);
    }

    [Fact]
    public void SpawnedSpellTurnsOnItsAxis()
    {
        Scene.Run("key Space");
        Scene.Run("key Space");
        // Two presses in separate frames give two clones; each must have zero x and z angles, and
        // their y angles must differ.
        Vector3 first = Fireballs()[0].transform.localEulerAngles, second = Fireballs()[1].transform.localEulerAngles;
        Near(new(0, first.y, 0), first);
        Assert.NotEqual(first.y, second.y);
    }

    [Fact]
    public void SpokenPhrasesCastTheirSpells()
    {
        Scene.Run("wait 0");
        Scene.Run("say 炎を撃て");
        GameObject flame = Scene.Find("Flame(Clone)");
        Near(new(0, 0, 3), flame.transform.position);
        Assert.Equal("炎を撃て", Scene.Find("Label").GetComponent<Text>().text);
        Scene.Run("say 雷 爆発");
        GameObject thunder = Scene.Find("Thunder(Clone)");
        Scene.Run("wait 1");
        Assert.True(flame.transform.position.z > 10);
        Assert.True(thunder.transform.localScale.x > 1.5f);
        Scene.Run("wait 4.1");
        Assert.DoesNotContain(flame, Engine.objects);
        Assert.DoesNotContain(thunder, Engine.objects);
    }

    [Fact]
    public void PhraseWithoutSpellWordCastsNothing()
    {
        Scene.Run("wait 0");
        int count = Engine.objects.Count;
        Scene.Run("say こんにちは");
        Assert.Equal("こんにちは", Scene.Find("Label").GetComponent<Text>().text);
        Assert.Equal(count, Engine.objects.Count);
    }

    [Fact]
    public void DictationStopsAfterSilenceUntilL()
    {
        // 630 frames, that is 21 seconds, pass with nothing said before the phrase.
        Scene.Run("wait 21");
        Scene.Run("say 炎");
        Assert.Null(Scene.Find("Flame(Clone)"));
        Scene.Run("key L");
        Scene.Run("say 炎");
        Assert.NotNull(Scene.Find("Flame(Clone)"));
    }

    [Fact]
    public void ListenSpeechCastsMoeroAndLogsItsKeywords()
    {
        StringWriter log = new();
        // Debug.Log writes to Console in these stubs, so redirecting Console.Out captures the
        // logged keywords.
        Console.SetOut(log);
        foreach (string line in new[] { "wait 0", "say もえろ", "say ひかれ", "say こんにちは" })
            Scene.Run(line);
        string[] lines = log.ToString().Split(Environment.NewLine);
        Assert.Contains("もえろ", lines);
        Assert.Contains("ひかれ", lines);
        Assert.DoesNotContain("こんにちは", lines);
        Near(Scene.Find("MagicPosition").transform.position, Assert.Single(Fireballs()).transform.position);
    }
}

using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests
{
    public SceneTests()
    {
        Scene.Build();
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"expected {expected}, got {actual}");
    }

    static List<GameObject> All(string name)
    {
        return Engine.objects.FindAll(o => o.name == name);
    }

    [Fact]
    public void SignCopiesTheCameraRotation()
    {
        Scene.Run("turn 10 90 0");
        Near(new Vector3(10, 90, 0), Scene.Find("Sign").transform.rotation.eulerAngles);
    }

    [Fact]
    public void RoomIsTurnedInsideOut()
    {
        GameObject room = Scene.Find("Room");
        Mesh mesh = room.GetComponent<MeshFilter>().mesh;
        Vector3 normal = mesh.normals[0];
        int[] triangles = mesh.GetTriangles(0);
        Scene.Run("wait 0");
        Near(-normal, mesh.normals[0]);
        Assert.Equal(new[] { triangles[1], triangles[0], triangles[2] }, mesh.GetTriangles(0)[..3]);
        Assert.Same(mesh, room.GetComponent<MeshCollider>().sharedMesh);
    }

    [Fact]
    public void LabelKeepsOutOfNearerWalls()
    {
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
        List<GameObject> fireballs = All("Fireball(Clone)");
        Assert.Equal(2, fireballs.Count);
        Near(new Vector3(0, 0, 0.3f), fireballs[0].transform.position);
        Near(new Vector3(0, 0, 0.6f), fireballs[1].transform.position);
    }

    [Fact]
    public void SpawnedSpellTurnsOnItsAxis()
    {
        Scene.Run("key Space");
        Scene.Run("key Space");
        Vector3 first = All("Fireball(Clone)")[0].transform.localEulerAngles, second = All("Fireball(Clone)")[1].transform.localEulerAngles;
        Near(new Vector3(0, first.y, 0), first);
        Assert.NotEqual(first.y, second.y);
    }
}

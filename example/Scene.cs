// The host's part: builds the scene as Unity's scene loading would, then runs frames for each input line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Builds the scene and runs one frame, then runs each input line and prints every scene
    /// object's name, world position, rotation in degrees, scale and Text; the Text part is empty
    /// when the object has none.
    /// </summary>
    static void Main()
    {
        Build();
        Engine.Frame();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Run(line);
            foreach (GameObject o in Engine.objects)
                Console.WriteLine($"{o.name} {o.transform.position} {o.transform.rotation.eulerAngles} {o.transform.localScale} {o.GetComponent<Text>()?.text}");
        }
    }

    public static void Build()
    {
        // Each test calls Build, so clearing first gives it an empty scene at time zero, and the
        // old scripts get OnDestroy.
        Engine.Reset();
        GameObject fireball = Prefab("Fireball");
        GameObject magicPosition = new("MagicPosition");
        magicPosition.transform.position = new(0, -0.5f, 1.5f);

        GameObject camera = new("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        SpeachDectation dictation = camera.AddComponent<SpeachDectation>();
        foreach (string spell in new[] { "Flame", "Ice", "Thunder" })
            Set(dictation, spell, Prefab(spell));
        ListenSpeech listen = camera.AddComponent<ListenSpeech>();
        Set(listen, "m_Keywords", new[] { "もえろ", "ひかれ" });
        listen.flameBall = fireball;
        listen.magicPosition = magicPosition;

        GameObject label = new("Label");
        // With the camera as parent, the local (0, 0, 3) places the label 3 units along the
        // camera's forward, and the label follows the camera's turns.
        label.transform.parent = camera.transform;
        label.transform.localPosition = new(0, 0, 3);
        Set(dictation, "result", label.AddComponent<Text>());
        label.AddComponent<SetTextPosition>();

        GameObject sign = new("Sign");
        sign.transform.position = new(1, 0, 4);
        sign.AddComponent<Text>().text = "Magick";
        sign.AddComponent<BillBoard>();

        // Walls 2 away on x, 1.5 on y and 5 on z.
        GameObject room = new("Room");
        room.transform.localScale = new(4, 3, 10);
        room.AddComponent<MeshFilter>().mesh = Box();
        room.AddComponent<MeshCollider>();
        room.AddComponent<ReverseNormals>();

        new GameObject("Hand").AddComponent<ShotFLameBall>().flameBall = fireball;
    }

    public static void Run(string line)
    {
        // Splitting into at most two pieces keeps any spaces inside the argument; a line that is a
        // single word gives an empty argument.
        string[] words = line.Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        if (words[0] == "say")
            Engine.Hear(argument);
        else if (words[0] == "key")
            Engine.Press(Enum.Parse<KeyCode>(argument));
        else if (words[0] == "hand")
            Find("Hand").transform.position = Numbers(argument);
        else if (words[0] == "turn")
            Camera.main.transform.localEulerAngles = Numbers(argument);
        // Every line advances time: wait runs its seconds times 30 frames, rounded, so "wait 1" is
        // 30 and "wait 4.1" is 123, while "wait 0" and all other commands run one frame.
        int frames = words[0] == "wait" ? (int)Math.Round(Numbers(argument).x / Time.deltaTime) : 1;
        for (int i = 0; i < Math.Max(frames, 1); i++)
            Engine.Frame();
    }

    public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);

    static Vector3 Numbers(string text)
    {
        // Padding with two zeros fills missing components, so "0.6" gives (0.6, 0, 0), and numbers
        // past the third are ignored.
        float[] n = Array.ConvertAll((text + " 0 0").Split(' '), s => float.Parse(s, CultureInfo.InvariantCulture));
        return new(n[0], n[1], n[2]);
    }

    static void Set(object script, string field, object value)
    {
        // The field must be a non-public instance field of exactly this name, or the lookup gives
        // null and the call throws.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }

    static GameObject Prefab(string name)
    {
        // Kept out of the scene list, so the engine never wakes, updates or moves it; only its
        // Instantiate clones run.
        GameObject prefab = new(name, false);
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<ShotFlame>();
        prefab.AddComponent<randomParticleRotation>().y = true;
        return prefab;
    }

    // As Unity's cube: 1 wide, normals facing out, triangles clockwise seen from outside.
    static Mesh Box()
    {
        // Faces 0 to 2 point along +x, +y and +z, and faces 3 to 5 the opposite way. Scaling v by
        // side keeps u cross v equal to the normal: face 0 has normal +x, u +y and v +z.
        Vector3[] axes = { new(1, 0, 0), new(0, 1, 0), new(0, 0, 1) };
        List<Vector3> vertices = new(), normals = new();
        List<int> triangles = new();
        for (int i = 0; i < 6; i++)
        {
            float side = i < 3 ? 1 : -1;
            Vector3 normal = axes[i % 3] * side, u = axes[(i + 1) % 3], v = axes[(i + 2) % 3] * side;
            // Offsetting by the vertex count before this face's corners are added makes face 1 use
            // vertices 4 to 7.
            triangles.AddRange(new[] { 0, 1, 2, 2, 1, 3 }.Select(k => k + vertices.Count));
            foreach (Vector3 corner in new[] { -u - v, u - v, -u + v, u + v })
            {
                // Halving puts each corner at plus or minus 0.5, a box 1 wide centred on the
                // origin.
                vertices.Add((normal + corner) / 2);
                normals.Add(normal);
            }
        }
        Mesh mesh = new() { vertices = vertices.ToArray(), normals = normals.ToArray() };
        mesh.SetTriangles(triangles.ToArray(), 0);
        return mesh;
    }
}

// Puts a UnityUGUIDisplay under a Canvas, gives it a mesh and a texture, runs one frame, and
// prints what its CanvasRenderer then holds.
using System;
using DragonBones;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<Canvas>();
        GameObject armature = new GameObject("Armature");
        armature.AddComponent<RectTransform>();
        armature.transform.SetParent(canvas.transform);
        UnityUGUIDisplay display = armature.AddComponent<UnityUGUIDisplay>();
        display.sharedMesh = new Mesh { name = "armature mesh" };
        display.texture = new Texture2D(256, 256) { name = "atlas texture" };

        UnityPlayer.Frame();

        CanvasRenderer renderer = armature.GetComponent<CanvasRenderer>();
        Console.WriteLine("mesh: " + renderer.mesh.name);
        Console.WriteLine("texture: " + renderer.texture.name);
    }
}

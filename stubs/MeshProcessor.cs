// Stand-in for an outline package's mesh processor: smooths the normals of vertices that share a position,
// so that an outline pushed out along the normals stays closed at hard edges.
using System.Collections.Generic;
using UnityEngine;

public static class MeshProcessor
{
    public static Mesh processForOutlineMesh(Mesh mesh)
    {
        var sums = new Dictionary<Vector3, Vector3>();
        for (int i = 0; i < mesh.vertices.Length; i++)
            sums[mesh.vertices[i]] = (sums.TryGetValue(mesh.vertices[i], out var s) ? s : Vector3.zero) + mesh.normals[i];
        var normals = new Vector3[mesh.vertices.Length];
        for (int i = 0; i < normals.Length; i++) normals[i] = sums[mesh.vertices[i]].normalized;
        return new Mesh { name = mesh.name + " outline", vertices = (Vector3[])mesh.vertices.Clone(), triangles = (int[])mesh.triangles.Clone(), normals = normals };
    }
}

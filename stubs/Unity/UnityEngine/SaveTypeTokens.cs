// Stand-in for Unity types that the game names only in Easy Save's type table (ES2Init): Matrix4x4, BoneWeight,
// Gradient and its keys, Mesh, Material, the 3D colliders and PolygonCollider2D. The game never makes or sets one,
// so they hold nothing.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Matrix4x4
    {
    }

    [Serializable]
    public struct BoneWeight
    {
    }

    [Serializable]
    public struct GradientColorKey
    {
    }

    [Serializable]
    public struct GradientAlphaKey
    {
    }

    [Serializable]
    public class Gradient
    {
    }

    public class Mesh : Object
    {
    }

    public class Material : Object
    {
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
    }

    public class PolygonCollider2D : Collider2D
    {
    }
}

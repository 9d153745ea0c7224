/*
 * Fills ES2TypeManager's type table with a serializer for each type the save code handles, then
 * sets ES2.initialised. Init builds a new dictionary keyed by runtime Type. It registers the
 * built-in Unity and primitive serializers first, then the fifteen user types, and sets the flag
 * only at the end. The MonoBehaviour exists only to trigger this: Awake runs Init, and Start
 * removes the GameObject afterwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ExecuteInEditMode makes Awake and Start run in the editor outside play mode too, so the table is
/// built there as well.
/// </summary>
[ExecuteInEditMode]
public class ES2Init : MonoBehaviour
{
    public void Awake()
    {
        ES2Init.Init();
    }

    public void Start()
    {
        // Application.isEditor is true in editor play mode as well as edit mode, so inside the
        // editor the object is removed with DestroyImmediate. Destroy cannot be used in edit mode.
        // In a built player, the deferred Destroy is used instead.
        if (Application.isEditor)
            DestroyImmediate(gameObject);
        else
            Destroy(gameObject);
    }

    public static void Init()
    {
        // Assigning a new dictionary discards all earlier registrations, so calling Init again
        // resets the table instead of adding to it. Dictionary.Add throws ArgumentException on a
        // duplicate key, so each type may appear only once below.
        ES2TypeManager.types = new Dictionary<Type, ES2Type>();

            ES2TypeManager.types.Add(typeof(UnityEngine.Vector2), new ES2_Vector2());
            ES2TypeManager.types.Add(typeof(UnityEngine.Vector3), new ES2_Vector3());
            ES2TypeManager.types.Add(typeof(UnityEngine.Vector4), new ES2_Vector4());
            ES2TypeManager.types.Add(typeof(UnityEngine.Texture2D), new ES2_Texture2D());
            ES2TypeManager.types.Add(typeof(UnityEngine.Quaternion), new ES2_Quaternion());
            ES2TypeManager.types.Add(typeof(UnityEngine.Mesh), new ES2_Mesh());
            ES2TypeManager.types.Add(typeof(UnityEngine.Color), new ES2_Color());
            ES2TypeManager.types.Add(typeof(UnityEngine.Color32), new ES2_Color32());
            ES2TypeManager.types.Add(typeof(UnityEngine.Material), new ES2_Material());
            ES2TypeManager.types.Add(typeof(UnityEngine.Rect), new ES2_Rect());
            ES2TypeManager.types.Add(typeof(UnityEngine.Bounds), new ES2_Bounds());
            ES2TypeManager.types.Add( typeof(UnityEngine.Transform), new ES2_Transform() );
            ES2TypeManager.types.Add( typeof(UnityEngine.BoxCollider), new ES2_BoxCollider() );
            ES2TypeManager.types.Add( typeof(UnityEngine.CapsuleCollider), new ES2_CapsuleCollider() );
            ES2TypeManager.types.Add( typeof(UnityEngine.SphereCollider), new ES2_SphereCollider() );
            ES2TypeManager.types.Add( typeof(UnityEngine.MeshCollider), new ES2_MeshCollider() );
            ES2TypeManager.types.Add(typeof(bool), new ES2_bool());
            ES2TypeManager.types.Add(typeof(byte), new ES2_byte());
            ES2TypeManager.types.Add(typeof(char), new ES2_char());
            ES2TypeManager.types.Add(typeof(decimal), new ES2_decimal());
            ES2TypeManager.types.Add(typeof(double), new ES2_double());
            ES2TypeManager.types.Add(typeof(float), new ES2_float());
            ES2TypeManager.types.Add(typeof(int), new ES2_int());
            ES2TypeManager.types.Add(typeof(long), new ES2_long());
            ES2TypeManager.types.Add(typeof(short), new ES2_short());
            ES2TypeManager.types.Add(typeof(string), new ES2_string());
            ES2TypeManager.types.Add(typeof(uint), new ES2_uint());
            ES2TypeManager.types.Add(typeof(ulong), new ES2_ulong());
            ES2TypeManager.types.Add(typeof(ushort), new ES2_ushort());
            // typeof(Enum) and typeof(object) are keys here like any other. Concrete enum types
            // such as EnemyEntityState or MapMasterType are not keys in this table themselves.
            ES2TypeManager.types.Add(typeof(Enum), new ES2_Enum());
            ES2TypeManager.types.Add(typeof(UnityEngine.Matrix4x4),new ES2_Matrix4x4());
            ES2TypeManager.types.Add(typeof(UnityEngine.BoneWeight), new ES2_BoneWeight());
            ES2TypeManager.types.Add(typeof(sbyte), new ES2_sbyte());
            ES2TypeManager.types.Add(typeof(UnityEngine.GradientAlphaKey), new ES2_GradientAlphaKey());
            ES2TypeManager.types.Add(typeof(UnityEngine.GradientColorKey), new ES2_GradientColorKey());
            ES2TypeManager.types.Add(typeof(UnityEngine.Gradient), new ES2_Gradient());
            ES2TypeManager.types.Add(typeof(UnityEngine.Sprite), new ES2_Sprite());
            ES2TypeManager.types.Add(typeof(ES2AutoSaveManager), new ES2_ES2AutoSaveManager());
            ES2TypeManager.types.Add(typeof(System.DateTime), new ES2_DateTime());
            ES2TypeManager.types.Add(typeof(UnityEngine.PolygonCollider2D), new ES2_PolygonCollider2D());
            ES2TypeManager.types.Add(typeof(object), new ES2_object());
            ES2TypeManager.types.Add(typeof(UnityEngine.Texture), new ES2_Texture());
            // ES2_AudioClip is registered under AudioClip here. Its Read also constructs an
            // ES2_float directly rather than looking one up in this table.
            ES2TypeManager.types.Add(typeof(UnityEngine.AudioClip), new ES2_AudioClip());
            // The user types below serialize one another's instances: MapEntity writes EnemyEntity
            // and DropItemEntity, LogEntity writes both log entity types, and the list wrappers
            // write the dictionary wrappers. All of them need entries before any of those are
            // saved or loaded.
            ES2TypeManager.types.Add(typeof(Telrinia.CharacterEntity), new ES2UserType_TelriniaCharacterEntity());
            ES2TypeManager.types.Add(typeof(Telrinia.CharacterLogEntity), new ES2UserType_TelriniaCharacterLogEntity());
            ES2TypeManager.types.Add(typeof(Telrinia.DropItemEntity), new ES2UserType_TelriniaDropItemEntity());
            ES2TypeManager.types.Add(typeof(Telrinia.DropItemLogEntity), new ES2UserType_TelriniaDropItemLogEntity());
            ES2TypeManager.types.Add(typeof(Telrinia.EnemyEntity), new ES2UserType_TelriniaEnemyEntity());
            ES2TypeManager.types.Add(typeof(Telrinia.ES2Dictionary_StringInt_Wrapper), new ES2UserType_TelriniaES2Dictionary_StringInt_Wrapper());
            ES2TypeManager.types.Add(typeof(Telrinia.ES2Dictionary_StringString_Wrapper), new ES2UserType_TelriniaES2Dictionary_StringString_Wrapper());
            ES2TypeManager.types.Add(typeof(Telrinia.ES2List_Dictionary_StringInt_Wrapper), new ES2UserType_TelriniaES2List_Dictionary_StringInt_Wrapper());
            ES2TypeManager.types.Add(typeof(Telrinia.ES2List_Dictionary_StringString_Wrapper), new ES2UserType_TelriniaES2List_Dictionary_StringString_Wrapper());
            ES2TypeManager.types.Add(typeof(Telrinia.ItemEntity), new ES2UserType_TelriniaItemEntity());
            ES2TypeManager.types.Add(typeof(Telrinia.LogEntity), new ES2UserType_TelriniaLogEntity());
            ES2TypeManager.types.Add(typeof(Telrinia.MapBossMeterEntity), new ES2UserType_TelriniaMapBossMeterEntity());
            ES2TypeManager.types.Add(typeof(Telrinia.MapEnemyMeterEntity), new ES2UserType_TelriniaMapEnemyMeterEntity());
            ES2TypeManager.types.Add(typeof(Telrinia.MapEntity), new ES2UserType_TelriniaMapEntity());
            ES2TypeManager.types.Add(typeof(Telrinia.PlayerEntity), new ES2UserType_TelriniaPlayerEntity());

        // The flag is set only after every Add above has succeeded. If one throws, this line is
        // skipped and Init does not set the flag.
        ES2.initialised = true;
    }
}

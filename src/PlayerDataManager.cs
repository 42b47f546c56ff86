using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

/// <summary>
/// Owns the player's save (Current): loads it from and saves it to a JSON file under
/// Application.persistentDataPath, keeps a backup copy, restores a cloud save, and makes a
/// new player when there is nothing to load. GameModel must be loaded first (the new
/// player's starting values come from it).
/// The file is written with Unity's serialization rules (public and [SerializeField] fields,
/// no references to engine objects) through Newtonsoft.Json, so dictionaries are kept too.
/// </summary>
public class PlayerDataManager
{
    public static PlayerDataManager Instance = new PlayerDataManager();

    public const string SAVE_FILE_NAME = "playerdata.json";
    public const string BACKUP_FILE_NAME = "playerdata.bak.json";

    public PlayerData Current;

    public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
    {
        ContractResolver = new UnityFieldsResolver(),
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        NullValueHandling = NullValueHandling.Include,
        MissingMemberHandling = MissingMemberHandling.Ignore,
        Formatting = Formatting.Indented
    };

    public string SaveFilePath
    {
        get { return Path.Combine(GameUtils.SavePath, SAVE_FILE_NAME); }
    }

    public string BackupFilePath
    {
        get { return Path.Combine(GameUtils.SavePath, BACKUP_FILE_NAME); }
    }

    /// <summary>
    /// Loads the save file; if it is missing or broken, the backup; else starts a new player.
    /// </summary>
    public void Load()
    {
        PlayerData data = ReadFile(SaveFilePath);
        if (data == null)
        {
            data = ReadFile(BackupFilePath);
        }
        if (data == null)
        {
            data = NewPlayer();
            Current = data;
            Save();
        }
        Current = Complete(data);
    }

    public void Save()
    {
        if (Current == null)
        {
            return;
        }
        try
        {
            Directory.CreateDirectory(GameUtils.SavePath);
            string tmp = SaveFilePath + ".tmp";
            File.WriteAllText(tmp, JsonConvert.SerializeObject(Current, Settings));
            File.Copy(tmp, SaveFilePath, true);
            File.Delete(tmp);
        }
        catch (Exception e)
        {
            Debug.LogError("[PlayerDataManager] save failed: " + e.Message);
        }
    }

    /// <summary>
    /// Copies the current save file to the backup file.
    /// </summary>
    public void BackupSaveFile()
    {
        try
        {
            if (File.Exists(SaveFilePath))
            {
                File.Copy(SaveFilePath, BackupFilePath, true);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("[PlayerDataManager] backup failed: " + e.Message);
        }
    }

    /// <summary>
    /// Replaces the player's data with a save restored from the cloud (JSON text or its UTF-8 bytes)
    /// and writes it to the save file. Data that cannot be read leaves the current save as it is.
    /// </summary>
    public void LoadFromData(object data)
    {
        string json = data as string;
        if (json == null && data is byte[])
        {
            json = Encoding.UTF8.GetString((byte[])data);
        }
        PlayerData restored = Parse(json);
        if (restored == null)
        {
            Debug.LogError("[PlayerDataManager] cloud save could not be read");
            return;
        }
        Current = Complete(restored);
        Save();
    }

    /// <summary>
    /// Records a breed in the dog book (the dogs the player has collected).
    /// </summary>
    public void AddToDogBook(DogSkin skin)
    {
        if (Current.listDogsCollected == null)
        {
            Current.listDogsCollected = new List<DogSkin>();
        }
        if (!Current.listDogsCollected.Contains(skin))
        {
            Current.listDogsCollected.Add(skin);
            Current.achivementDogBreeds = Current.listDogsCollected.Count;
        }
    }

    private PlayerData ReadFile(string path)
    {
        try
        {
            return File.Exists(path) ? Parse(File.ReadAllText(path)) : null;
        }
        catch (Exception e)
        {
            Debug.LogError("[PlayerDataManager] cannot read " + path + ": " + e.Message);
            return null;
        }
    }

    private PlayerData Parse(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }
        try
        {
            return JsonConvert.DeserializeObject<PlayerData>(json, Settings);
        }
        catch (Exception e)
        {
            Debug.LogError("[PlayerDataManager] broken save: " + e.Message);
            return null;
        }
    }

    /// <summary>
    /// A new player: PlayerData's own starting values, plus the gardens of both spaces
    /// (the first one open, the others still blocked, with the dogs they start with).
    /// </summary>
    private PlayerData NewPlayer()
    {
        PlayerData data = new PlayerData();
        data.gardens = NewGardens(GameModel.Instance.startGardens, NameOfSpace.WooferDelta);
        data.gardens_II = NewGardens(GameModel.Instance.startGardens_II, NameOfSpace.BarkleyBay);
        data.chestGeneratePattern = null;
        data.getSocialId = string.Empty;
        data.previousMapId = string.Empty;
        data.currentMapId = string.Empty;
        data.LastDayReceive = 0;
        return data;
    }

    private static List<GardenInfo> NewGardens(List<GameModel.StartGarden> configs, NameOfSpace space)
    {
        List<GardenInfo> gardens = new List<GardenInfo>();
        for (int i = 0; i < configs.Count; i++)
        {
            DictionaryOfIntAndDog dogs = new DictionaryOfIntAndDog();
            for (int j = 0; j < configs[i].dogs.Count; j++)
            {
                DogProperties dog = new DogProperties(configs[i].dogs[j]);
                dog.IsLocked = !configs[i].unblock;
                dogs.Add(j, dog);
            }
            gardens.Add(new GardenInfo(i, configs[i].id, null, configs[i].unblock, dogs, configs[i].capacity, space.ToString()));
        }
        return gardens;
    }

    /// <summary>
    /// Fills what an older or partial save lacks, so that every list the game uses exists.
    /// </summary>
    private static PlayerData Complete(PlayerData data)
    {
        PlayerData fresh = null;
        foreach (FieldInfo field in typeof(PlayerData).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.GetValue(data) != null || field.FieldType.IsValueType || field.FieldType == typeof(string) || field.Name == "currentChest" || field.Name == "dailyMissionData" || field.Name == "chestGeneratePattern")
            {
                continue;
            }
            if (fresh == null)
            {
                fresh = new PlayerData();
            }
            object value = field.GetValue(fresh);
            if (value == null && field.FieldType.GetConstructor(Type.EmptyTypes) != null)
            {
                value = Activator.CreateInstance(field.FieldType);
            }
            field.SetValue(data, value);
        }
        return data;
    }

    /// <summary>
    /// Unity's serialization rules: public or [SerializeField] instance fields, not [NonSerialized],
    /// no properties, no references to engine objects (sprites, game objects ...).
    /// </summary>
    private class UnityFieldsResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            List<MemberInfo> members = new List<MemberInfo>();
            for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), true);
                    if (serialized && !f.IsInitOnly && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
                    {
                        members.Add(f);
                    }
                }
            }
            return members;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            property.Readable = true;
            property.Writable = true;
            return property;
        }
    }
}

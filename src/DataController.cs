/*
 * Saves and loads two objects as binary-serialized files under Unity's persistent data path: the
 * sound setting and a saved game. Load methods fill the static fields from disk, or create fresh
 * default objects when no file exists, so they must run before anything reads those fields. Save
 * methods write the current field value. The Exist and Delete helpers let callers check for a
 * saved file or discard it.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

// Data controller
public static class DataController
{
    /// <summary>
    /// Stays null until LoadSound runs; SaveSound writes whatever object this field holds at that
    /// moment.
    /// </summary>
    public static SoundData SoundData;
    public static PlayerData PlayerData;

    //Sound
    public static void LoadSound()
    {
        if (File.Exists(Application.persistentDataPath + "/sound.gd"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "/sound.gd", FileMode.Open);
            // The cast assumes the file holds a SoundData graph; a file holding any other type
            // makes it throw.
            SoundData = (SoundData)bf.Deserialize(file);
            file.Close();
        }
        else
        {
            // A new SoundData starts with sounds enabled, so a first run has sound on.
            SoundData = new SoundData();
        }
    }

    public static void SaveSound()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create truncates an existing file, so each save fully replaces the previous one.
        FileStream file = File.Create(Application.persistentDataPath + "/sound.gd");

        bf.Serialize(file, SoundData);
        file.Close();
    }

    public static bool ExistSound(){
        return File.Exists(Application.persistentDataPath + "/sound.gd");
    }

    public static void DeleteSound(){
        if (File.Exists(Application.persistentDataPath + "/sound.gd"))
        {
            File.Delete(Application.persistentDataPath + "/sound.gd");
        }
    }

    public static void LoadPlayer()
    {
        if (File.Exists(Application.persistentDataPath + "/player.gd"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "/player.gd", FileMode.Open);
            // BinaryFormatter restores fields rather than properties, so every private PlayerData
            // field comes back, card arrays included.
            PlayerData = (PlayerData)bf.Deserialize(file);
            file.Close();
        }
        else
        {
            // A fresh PlayerData has score 0, time 0, null card arrays and the enum's default
            // value.
            PlayerData = new PlayerData();
        }
    }

    public static void SavePlayer(){
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/player.gd");

        bf.Serialize(file, PlayerData);
        file.Close();
    }

    public static bool ExistPlayer(){
        return File.Exists(Application.persistentDataPath + "/player.gd");
    }

    public static void DeletePlayer(){
        if (File.Exists(Application.persistentDataPath + "/player.gd"))
        {
            File.Delete(Application.persistentDataPath + "/player.gd");
        }
    }
}

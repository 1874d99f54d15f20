/*
 * Turns the live game values into a serializable snapshot and writes, reads or deletes it as JSON,
 * one file per slot character under the persistent data path. saveData copies the values into
 * SAVEDATA and overwrites the slot's file. loadData parses that file into a new SAVEDATA.
 * deleteData removes the file only if it exists.
 */
using UnityEngine;
using System.IO;
using System;

[Serializable]
public class SAVEDATA
{
    public int level, stage, chickoins, unlockIndex, cutsceneValue, troopSlots, playThroughs;
    public float catchOrCrackHighscore, highestTime;
    public string[] unlockedTroops;
    public int[] troopUpgrade;


    public SAVEDATA (gameVALUES gameValues)
    {
        level = gameValues.level;
        stage = gameValues.stage;
        // Arrays are reference types, so the snapshot shares these arrays with gameValues rather
        // than holding copies.
        unlockedTroops = gameValues.unlockedTroops;
        troopUpgrade = gameValues.troopUpgrade;
        chickoins = gameValues.chickoins;
        unlockIndex = gameValues.unlockIndex;
        catchOrCrackHighscore = gameValues.catchOrCrackHighscore;
        cutsceneValue = gameValues.cutsceneValue;
        troopSlots = gameValues.troopSlots;
        playThroughs = gameValues.playThroughs;
        highestTime = gameValues.highestTime;
    }
}

public static class SAVING
{
    public static void saveData(gameVALUES gameValues, char slot)
    {
        SAVEDATA data = new SAVEDATA(gameValues);
        // Each slot character gives its own file, e.g. slot '2' writes "savefile.welnolio2"; an
        // existing file is overwritten.
        File.WriteAllText(Application.persistentDataPath + "/savefile.welnolio" + slot, JsonUtility.ToJson(data));
    }

    public static SAVEDATA loadData(char slot)
    {
        string path = Application.persistentDataPath + "/savefile.welnolio" + slot;
        if (File.Exists(path))
        {
            SAVEDATA data = JsonUtility.FromJson<SAVEDATA>(File.ReadAllText(path));
            return data;
        }
        else
        {
            Debug.LogError("Save file not found");
            // A slot with no file yields null, so callers must check the result before reading
            // fields.
            return null;
        }
    }

    public static void deleteData(char slot)
    {
        string path = Application.persistentDataPath + "/savefile.welnolio"+slot;
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }
}

/*
 * Loads the weapon and level tables from text assets under Resources into static collections, then
 * sets each level's lock state from saved progress. LoadData splits the text into rows on '\n' and
 * each row into '|' columns. It writes column j into the j-th entry returned by GetFields on a new
 * object, so the column order must match that field order. Weapons are appended to a list, and
 * levels go into a dictionary keyed by one-based row number.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System;

/// <summary>
/// One weapon row; its public fields are filled in column order.
/// </summary>
public class Weapon
{
    public int id;
    public string name = string.Empty;
    public string describe = string.Empty;
    public int sellPrice;

    public int power;
    public float rate;
    public int zoom;
    public int clip;
}

/// <summary>
/// One level row. The state field has a type LoadData does not handle, so it stays None until Start
/// sets it.
/// </summary>
public class Level
{
    public int index;
    /// <summary>
    /// Non-null string defaults are needed because LoadData calls GetType on each field's current
    /// value, which would fail on null.
    /// </summary>
    public string title = string.Empty;
    public string content = string.Empty;
    public State state = State.None;
    public GameManager.GameMode mode;
    public int targetEnemy;
    public int targetCar;
    public int FirstPassageReward;
    public int PassageReward;
    public int starNum;

    public enum State
    {
        Lock, FirstUnLock, UnLock, Complete,
        Challenge, Survival, None
    }
    //Add your new mode in this enum Sequence
    //Or modify your script to adapt to new game levels which named over ‘None’ only,such as 'Lock','UnLock', 'Complete'....
}

public class Data : MonoBehaviour
{
    /// <summary>
    /// Static collections keep their data across scenes. A second load appends duplicate weapons,
    /// and adding an existing level key throws.
    /// </summary>
    public static List<Weapon> weaponList = new List<Weapon>();
    public static Dictionary<int, Level> levelMap = new Dictionary<int, Level>();

    public string weaponPath;
    public string levelPath;

    // Use this for initialization
    void Start()
    {
        LoadWeapon();
        LoadLevel();

        // Keys 21 and 22 are the challenge and survival entries. Below MaxLevel 21, lower keys
        // become Complete, the MaxLevel key UnLock and the rest up to 20 Lock. For example,
        // MaxLevel 5 gives 1–4 Complete, 5 UnLock and 6–20 Lock. At exactly 21, levels 1–20 are
        // Complete.
        foreach (var pair in levelMap)
        {
            if (pair.Key == 21)
            {
                pair.Value.state = Level.State.Challenge;
            }
            else if (pair.Key == 22)
            {
                pair.Value.state = Level.State.Survival;
            }
            if (PlayerPrefs.GetInt("MaxLevel", 1) < 21)
            {
                if (pair.Key < PlayerPrefs.GetInt("MaxLevel", 1))
                {
                    pair.Value.state = Level.State.Complete;
                }
                else if (pair.Key == PlayerPrefs.GetInt("MaxLevel", 1))
                {
                    pair.Value.state = Level.State.UnLock;
                }
                else if (pair.Key < 21)
                {
                    pair.Value.state = Level.State.Lock;
                }
            }
            else if (PlayerPrefs.GetInt("MaxLevel", 1) == 21)
            {
                if (pair.Key <= 20)
                    pair.Value.state = Level.State.Complete;
            }

        }
    }

    public void LoadWeapon()
    {
        if (!LoadData<Weapon>(weaponList, null, weaponPath))
        {
            Debug.LogError("Weapon Load Wrong.");
        }
    }

    public void LoadLevel()
    {
        if (!LoadData<Level>(null, levelMap, levelPath))
        {
            Debug.LogError("Level Load Wrong.");
        }
    }

    private bool LoadData<T>(List<T> list, Dictionary<int, T> dic, string path) where T : new()
    {
        TextAsset textAsset = Resources.Load(path) as TextAsset;
        string text = textAsset.text;
        string[] rows = text.Split('\n');
        if (rows.Length == 0)
        {
            return false;
        }

        // An empty row, such as after a final newline, still splits into one empty column, so it
        // adds an object whose first field is 0 or empty.
        for (int i = 0; i < rows.Length; i++)
        {

            string rowText = rows[i];

            string[] columns = rowText.Split('|');
            if (columns.Length == 0) continue;

            T t = new T();
            FieldInfo[] fields = t.GetType().GetFields();
            for (int j = 0; j < columns.Length; j++)
            {
                // The branch is chosen by the runtime type of the field's current value. Enums
                // other than GameMode match no branch, and their columns are skipped.
                var value = fields[j].GetValue(t);
                if (value.GetType() == typeof(int))
                {
                    // An empty cell becomes 0, and non-numeric text makes int.Parse throw.
                    int intValue = string.IsNullOrEmpty(columns[j]) ? 0 : int.Parse(columns[j]);
                    fields[j].SetValue(t, intValue);
                }
                else if (value.GetType() == typeof(string))
                {
                    fields[j].SetValue(t, columns[j]);
                }
                else if (value.GetType() == typeof(float))
                {
                    var floatValue = string.IsNullOrEmpty(columns[j]) ? 0 : float.Parse(columns[j]);
                    fields[j].SetValue(t, floatValue);
                }
                else if (value.GetType() == typeof(GameManager.GameMode))
                {
                    // Enum.Parse needs the exact member name, for example "Challenge". An empty
                    // cell maps to None.
                    var enumValue = string.IsNullOrEmpty(columns[j]) ? GameManager.GameMode.None : (GameManager.GameMode)Enum.Parse(typeof(GameManager.GameMode), columns[j]);
                    fields[j].SetValue(t, enumValue);
                }
            }

            if (list != null)
            {
                list.Add(t);
            }
            else if (dic != null)
            {
                // The key is the row position plus one, whatever the index column holds, so the
                // first row is level 1.
                dic.Add(i + 1, t);
            }
            else
            {
                // With neither target collection, loading stops after the first row and reports
                // failure.
                Debug.Log("Dont have list or dictionary");
                return false;
            }
        }

        return true;
    }

}

using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dapper;
using Fenvevex.Game;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The player's save database: a new one is filled from Resources/Data/idlesHero.sql. It holds the rows of
/// its tables; a change reads its table again, so that the held rows always match the tables.
/// </summary>
public class Create : MonoBehaviour
{
    public Dictionary<int, SQLCollegeArgs> SQLCollege;
    /// <summary>
    /// Rows of achievement in ID order.
    /// </summary>
    public List<SQLAchiArgs> SQLAchi;
    public Dictionary<int, SQLSevenActivity> SQLSevenActivity;
    public Dictionary<int, SQLMapNumArgs> SQLequipment;
    public Dictionary<int, SQLMapNumArgs> SQLHeroesPieces;
    public Dictionary<int, SQLMapNumArgs> SQLSureHeroesPieces;
    SqliteConnection connection;

    /// <summary>
    /// Opens BaseGame's DbPath under persistentDataPath.
    /// </summary>
    public void OpenDB()
    {
        string path = Path.Combine(Application.persistentDataPath, BaseGame.Instance.DbPath);
        bool isNew = !File.Exists(path);
        Directory.CreateDirectory(Application.persistentDataPath);
        connection = new SqliteConnection("Data Source=" + path);
        connection.Open();
        if (isNew)
        {
            TextAsset sql = Resources.Load("Data/idlesHero", typeof(TextAsset)) as TextAsset;
            connection.Execute(sql.text);
        }
        foreach (string table in new[] { "College", "achievement", "SevenActivity", "equipment", "HeroesPieces", "SureHeroesPieces" })
        {
            LoadSQL(table);
        }
    }

    /// <summary>
    /// UPDATE table SET column = value, ... WHERE whereColumn op whereValue, with the values as parameters.
    /// </summary>
    public void ModifySQL(string table, string[] columns, string[] values, string whereColumn, string op, string whereValue)
    {
        DynamicParameters parameters = new DynamicParameters();
        string[] sets = new string[columns.Length];
        for (int i = 0; i < columns.Length; i++)
        {
            sets[i] = columns[i] + " = @value" + i;
            parameters.Add("value" + i, values[i]);
        }
        parameters.Add("where", whereValue);
        connection.Execute("UPDATE " + table + " SET " + string.Join(", ", sets) + " WHERE " + whereColumn + " " + op + " @where", parameters);
        LoadSQL(table);
    }

    /// <summary>
    /// Reads the held rows of one table again.
    /// </summary>
    void LoadSQL(string table)
    {
        switch (table)
        {
            case "College":
                SQLCollege = connection.Query<SQLCollegeArgs>("SELECT ID, lv FROM College").ToDictionary(row => row.id);
                break;
            case "achievement":
                SQLAchi = connection.Query<SQLAchiArgs>("SELECT ID, num FROM achievement ORDER BY ID").ToList();
                break;
            case "SevenActivity":
                SQLSevenActivity = connection.Query<SQLSevenActivity>("SELECT ID, StudySkill FROM SevenActivity").ToDictionary(row => row.id);
                break;
            case "equipment":
                SQLequipment = LoadMapNum(table);
                break;
            case "HeroesPieces":
                SQLHeroesPieces = LoadMapNum(table);
                break;
            case "SureHeroesPieces":
                SQLSureHeroesPieces = LoadMapNum(table);
                break;
        }
    }

    Dictionary<int, SQLMapNumArgs> LoadMapNum(string table)
    {
        return connection.Query<SQLMapNumArgs>("SELECT ID, MapNum, MapDNum FROM " + table).ToDictionary(row => row.id);
    }
}

public class SQLCollegeArgs
{
    public int id;
    public int lv;
}

public class SQLAchiArgs
{
    public int id;
    public int num;
}

public class SQLSevenActivity
{
    public int id;
    public int studySkill;
}

/// <summary>
/// A row of equipment, HeroesPieces or SureHeroesPieces, with its two map counters.
/// </summary>
public class SQLMapNumArgs
{
    public int id;
    public int MapNum;
    public int MapDNum;
}

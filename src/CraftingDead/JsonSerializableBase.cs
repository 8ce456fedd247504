/*
 * Base for saveable data that knows its own file path: subclasses implement Save, usually through
 * SaveToJson, and load through LoadFromJson with Unity's JsonUtility.
 */
using System;
using System.IO;
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
  public abstract class JsonSerializableBase
  {
    public abstract void Save(string pFilePath);

    protected static T LoadFromJson<T>(string pFilePath)where T : JsonSerializableBase
    {
      try
      {
        using (StreamReader stream = File.OpenText(pFilePath))
        {
          return JsonUtility.FromJson<T>(stream.ReadToEnd());
        }
      }
      catch (Exception e)
      {
        CDebug.LogError(e.Message);
        // Logs the error and rethrows it, so the caller still sees the failure.
        throw;
      }
    }

    protected void SaveToJson(string pFilePath)
    {
      // File.CreateText overwrites any existing file at the path.
      using (StreamWriter stream = File.CreateText(pFilePath))
      {
        stream.Write(JsonUtility.ToJson(this));
      }
    }

    /// <summary>
    /// Chosen by subclasses; SavePoi reads it to pick between .bytes and .txt.
    /// </summary>
    public bool binnary
    {
      get;
      protected set;
    }
  }
}

/*
 * Holds a settings object and an editable copy of it. Callers change CurrentChanges, then
 * ApplyChanges merges them into settingsData, raises OnApply, writes the JSON file and refreshes
 * the copy; DiscardChanges only refreshes the copy. Init must run first: it loads Graphics.json
 * from persistent data or writes defaults, applies every setting, and creates CurrentChanges.
 */
using System;
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

using JsonObject = System.Collections.Generic.Dictionary<string, object>;
using JsonArray = System.Collections.Generic.List<object>;
using System.IO;


namespace SolvoTix
{

  public class CSettings<TData> where TData : CSettingsWrapper<TData>, new()
  {
    public TData CurrentChanges { get; private set; }
    public TData SettingsData { get { return this.settingsData; } }

		private readonly string configFileName = "Graphics.json";

    /// <summary>
    /// Replaced wholesale when the config file is loaded.
    /// </summary>
    private TData settingsData = new TData();


    public event Action<TData> OnApply;

    public void Init()
    {
      this.TryLoadFromFile();
      this.ResetCurrentChanges();
    }

    public void ApplyChanges()
    {
      this.settingsData.Apply(this.CurrentChanges);

      if (this.OnApply != null)
      {
        this.OnApply(this.settingsData);
      }

      this.SaveToFile();
      this.ResetCurrentChanges();
    }

    public void DiscardChanges()
    {
      this.ResetCurrentChanges();
    }

    public void LoadDefaults(CSettingsDataBase pDataSet)
    {
      this.settingsData.LoadDefaults(pDataSet);
      this.ResetCurrentChanges();
    }



    public void ResetCurrentChanges()
    {
      // Copies settingsData into the existing CurrentChanges object, which is null until Init has
      // run.
      this.CurrentChanges.Clone(this.settingsData);
    }


	private string GetPathToConfigFile()
	{
	   // The config lives in the writable persistent data folder; streaming assets are read-only
	   // on some platforms.
		return Path.Combine(Application.persistentDataPath, configFileName);
	}

	public void InitDefaults(CSettingsDataBase pDataSet)
	{
		this.settingsData.LoadDefaults(pDataSet);
		this.SaveToFile();
	} 

  public void InitDefaults()
  {
    this.settingsData.LoadAllDefaults();
    this.SaveToFile();
  }

	/// <summary>
	/// A file that cannot be read or parsed is overwritten with defaults and the error is logged. A
	/// missing file is created with defaults. In every case ApplyAll then runs on the resulting
	/// data.
	/// </summary>
	private void TryLoadFromFile()
	{
		var path = GetPathToConfigFile();

		if(File.Exists(path))
		{
	        try
	        {
	            var fileContent = File.ReadAllText(path);

	            this.settingsData = JsonUtility.FromJson<TData>(fileContent);
	        }
	        catch (Exception e)
	        {
	        	InitDefaults();
	            CDebug.LogError(e);
	        }
		}
		else
		{
			InitDefaults();

		}

		this.settingsData.ApplyAll();
		// Created after loading, so the ResetCurrentChanges call in Init has an object to clone
		// into.
		this.CurrentChanges = new TData();
	}

	/// <summary>
	/// Rewrites the whole file from the current settingsData.
	/// </summary>
	private void SaveToFile()
	{
		var path = GetPathToConfigFile();

		var content = JsonUtility.ToJson( this.settingsData );

		File.WriteAllText(path, content);
	}
  }
}

/*
 * Describes one plugin by DLL path and type name, and loads it lazily. PluginAssembly loads the
 * DLL from DllName on the first successful read and caches it. PluginType then resolves PluginName
 * inside that assembly and caches the result. The live Plugin instance is left out of XML
 * serialization.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Xml.Serialization;
using Kies.Interface.Framework;

public class KiesPluginInfo : ICloneable, IPluginInfo
{
	public string DllName
	{
		get;
		set;
	}

	public string PluginName
	{
		get;
		set;
	}

	public PluginCategoryEnum CategoryType
	{
		get;
		set;
	}

	public DeviceServiceEnum DeviceServiceType
	{
		get;
		set;
	}

	public int OrderInCategory
	{
		get;
		set;
	}

	public string SDKVersion
	{
		get;
		set;
	}

	private Assembly _PluginAssembly;
	public Assembly PluginAssembly
	{
		get
		{
			if (_PluginAssembly == null)
			{
				try
				{
					// A failed load is logged and the field stays null, so every later read
					// retries the load and callers must handle a null assembly.
					_PluginAssembly = Assembly.LoadFrom(DllName);
				}
				catch (Exception ex)
				{
					string strMessage = ex.Message;
					Kies.Common.Util.THNRLogger.Log(DllName + ": " + strMessage);
				}
			}
			return _PluginAssembly;
		}
	}

	public PluginTypeEnum PluginTypeEnum
	{
		get;
		set;
	}

	private Type _PluginType;
	public Type PluginType
	{
		get
		{
			if (_PluginType == null)
			{
				try
				{
					// If the assembly is null or the lookup throws, the exception is swallowed and
					// the field stays null, so the lookup is retried on the next read.
					_PluginType = PluginAssembly.GetType(PluginName);
				}
				catch (Exception ex)
				{
					string strMessage = ex.Message;
				}
			}
			return _PluginType;
		}
	}

	[XmlIgnore]
	public IPlugin Plugin { get; set; }

	#region ICloneable Members

	/// <summary>
	/// This is a shallow copy, so the clone shares the cached assembly, the type and the Plugin
	/// instance.
	/// </summary>
	public object Clone()
	{
		return this.MemberwiseClone();
	}
	#endregion
}

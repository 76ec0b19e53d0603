/*
 * Holds the report settings and stores them as a binary file
 * config\differenceReport\reportSettings.dat next to the executing assembly. Load returns defaults
 * when the file does not exist. Otherwise it deserializes through SettingsTypeBinder, which
 * resolves only SettingDlgData and SpecialUnit and throws for every other type name. Save deletes
 * any old file and writes a new one.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Runtime.Serialization.Formatters.Binary;

namespace PresentationDatas
{
    [Serializable]    
    public class SettingDlgData
    {
        /// <summary>
        /// 自然单位的保留位数
        /// </summary>
        public int   NaturalDigits { get; set; }

        /// <summary>
        /// 工程量/清单项目特征 是否合并
        /// </summary>
        public bool UniteQdAndFeature { get; set; }

        /// <summary>
        /// 报表是使用自然单位还是定额单位
        /// </summary>
        public bool UseNaturalOrDeUnit { get; set; }

        /// <summary>
        /// 是否使用 数据为0高亮
        /// </summary>
        public bool HilightZeros { get; set; }

        /// <summary>
        /// 是否使用 超出绝对值高亮
        /// </summary>
        public bool HillightExceedingAbs { get; set; }

        /// <summary>
        /// 是否使用 超出百分比高亮
        /// </summary>
        public bool HillightExceedingPer { get; set; }

        /// <summary>
        /// 超出绝对值的值 
        /// </summary>
        public double ExceedingAbs { get; set; }

        /// <summary>
        /// 超出百分比的值 
        /// </summary>
        public double ExceedingPercent { get; set; }

        /// <summary>
        /// 特殊单位
        /// </summary>
        public SpecialUnit SpecUnits { get; set; }


        /// <summary>
        /// Defaults: 2 natural digits, DE-unit mode, highlighting of zeros and of values more than
        /// 5 percent off, with no absolute-limit highlight.
        /// </summary>
        public SettingDlgData()
        {   
            NaturalDigits = 2;
            UniteQdAndFeature = false;
            UseNaturalOrDeUnit = false;
            HilightZeros = true;
            HillightExceedingAbs = false;
            HillightExceedingPer = true;
            ExceedingAbs = 0;
            ExceedingPercent = 5;
            // A new SpecialUnit sets 3 decimal places for every unit.
            SpecUnits = new SpecialUnit();
        }        
    }

    public class SettingDlgDataIO
    {
        /// <summary>
        /// Returns defaults when the file is missing. If the file's root object is not a
        /// SettingDlgData, such as a bare SpecialUnit, the "as" cast yields null. Errors from
        /// reading or deserializing are not caught here.
        /// </summary>
        public SettingDlgData Load()
        {
            string fileName = GetConfigFile();

            if (!File.Exists(fileName))
            {
                return new SettingDlgData();
            }

            SettingDlgData data = null;
            using (Stream fStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                BinaryFormatter deserializer = new BinaryFormatter();
                // Without this binder, the formatter would load whatever types the file names.
                deserializer.Binder = new SettingsTypeBinder();
                data = deserializer.Deserialize(fStream) as SettingDlgData;
            }

            return data;
        }

        /// <summary>
        /// Overwrites the settings file. If the config\differenceReport folder does not exist, the
        /// FileStream constructor throws DirectoryNotFoundException.
        /// </summary>
        public void Save(SettingDlgData settingData)
        {
            string fileName = GetConfigFile();

            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            using (Stream fStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                BinaryFormatter serializer = new BinaryFormatter();
                serializer.Serialize(fStream, settingData);
            }
        }

        string GetConfigFile()
        {
            string currPath = Assembly.GetExecutingAssembly().Location;
            // The folder of the executing assembly's file is the base for the config path.
            string parentPath = Directory.GetParent(currPath).FullName;
            return parentPath + @"\config\differenceReport\" + GetDataFileName();
        }

        string GetDataFileName()
        {
            return "reportSettings.dat";
        }       
    }

    sealed class SettingsTypeBinder : SerializationBinder
    {
        /// <summary>
        /// Only the full type name is compared and assemblyName is ignored, so these two types
        /// resolve even when the file names a different assembly.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(SettingDlgData).FullName)
            {
                return typeof(SettingDlgData);
            }

            if (typeName == typeof(SpecialUnit).FullName)
            {
                return typeof(SpecialUnit);
            }

            throw new SerializationException("Unexpected type in settings file: " + typeName);
        }
    }
}

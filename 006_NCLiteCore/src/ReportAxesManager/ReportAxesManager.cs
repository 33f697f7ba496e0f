/*
 * Builds an in-memory table that lists, for each feature or tolerance command type, which report
 * values (axes) it has and whether each one is shown by default, and writes that table to an XML
 * file. ReportAxisObject holds one command type's ordered axis list. It can answer whether an axis
 * is on by default, and it can overwrite those defaults from a ReportAxisListClass settings
 * object. ReportAxesManager owns the list of these objects: init fills it with the built-in table
 * and then saves it, getAxisObjectByType hands out live entries, and Close saves whatever defaults
 * those entries hold at that time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using GlobalResource;
using Utilities;
using LogFileOutput = Utilities.LogFileOutput;

namespace NCLiteCore.ReportAxesManager
{
    /// <summary>
    /// 單一類型要顯示的軸設定
    /// </summary>
    public class ReportAxisObject
    {
        /// <summary>
        /// The type is fixed when the object is built and is what getAxisObjectByType matches on.
        /// </summary>
        internal ReportAxisObject(CommandType type)
        {
            featureType = type;
        }
        internal CommandType featureType = CommandType.PCD_NONE;
        /// <summary>
        /// Insertion order matters: SaveAs names these entries Axis_0, Axis_1 and so on, by their
        /// position in this list.
        /// </summary>
        internal List<ReportAxis> axesSettings = new List<ReportAxis>();
        /// <summary>
        /// Adds the given axis as is, without checking whether one of the same kind is already
        /// present.
        /// </summary>
        public void AddAxis(ReportAxis axis)
        {
            axesSettings.Add(axis);
        }

        /// <summary>
        /// 加入元素軸
        /// </summary>
        /// <param name="ax">軸類型</param>
        /// <param name="usedefault">軸定義值</param>
        public void AddAxis(ExpressionType ax, bool usedefault)
        {
            // Creates a new ReportAxis for the kind and flag, then appends it.
            ReportAxis axis = new ReportAxis(ax, usedefault);
            axesSettings.Add(axis);
        }

        /// <summary>
        /// 檢查指定的類型是否有指定的軸
        /// </summary>
        /// <param name="expType">軸類型</param>
        /// <returns>true:有此軸設定/预設否</returns>
        public bool checkAxisDefault(ExpressionType expType)
        {
            if (axesSettings.Count > 0)
            {
                System.Collections.IEnumerator enumerator = (System.Collections.IEnumerator)axesSettings.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ReportAxis axis = enumerator.Current as ReportAxis;
                    if (axis.AxisName == expType)
                        return axis.setDefault;
                }
            }
            return false;
        }

        #region  返回所有類型

        /// <summary>
        /// 返回所有的類型值
        /// </summary>
        /// <returns></returns>
        public List<ExpressionType> getAllType()
        {
            List<ExpressionType> allType = new List<ExpressionType>();
            System.Collections.IEnumerator enumerator = (System.Collections.IEnumerator)axesSettings.GetEnumerator();
            while (enumerator.MoveNext())
            {
                ExpressionType axisType = (enumerator.Current as ReportAxis).AxisName;
                allType.Add(axisType);
            }
            return allType;
        }
        #endregion

        /// <summary>
        /// 根據軸設定更改當前的軸預設顯示設定
        /// </summary>
        /// <param name="reportAxis">軸設定</param>
        /// <returns></returns>
        public bool UpdateAxesDefault(ref ReportAxisListClass reportAxis)
        {
            if (reportAxis != null)
            {
                System.Collections.IEnumerator enumerator = (System.Collections.IEnumerator)axesSettings.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ReportAxis axis = enumerator.Current as ReportAxis;
                    // Each axis kind reads one settings field; the STARTANGLE axis reads
                    // ReportSTARTANGLE. Any kind not listed in this switch keeps its current flag.
                    switch (axis.AxisName)
                    {
                        case ExpressionType.X:
                            axis.setDefault = reportAxis.ReportX;
                            break;
                        case ExpressionType.Y:
                            axis.setDefault = reportAxis.ReportY;
                            break;
                        case ExpressionType.Z:
                            axis.setDefault = reportAxis.ReportZ;
                            break;
                        case ExpressionType.D:
                            axis.setDefault = reportAxis.ReportD;
                            break;
                        case ExpressionType.ANGLE:
                            axis.setDefault = reportAxis.ReportANGLE;
                            break;
                        case ExpressionType.ALIGN:
                            axis.setDefault = reportAxis.ReportALIGN;
                            break;
                        case ExpressionType.DISTBETWEEN:
                            axis.setDefault = reportAxis.ReportDISTBETWEEN;
                            break;
                        case ExpressionType.STARTANGLE:
                            axis.setDefault = reportAxis.ReportSTARTANGLE;
                            break;
                        case ExpressionType.WIDTH:
                            axis.setDefault = reportAxis.ReportWIDTH;
                            break;
                        case ExpressionType.POSITION:
                            axis.setDefault = reportAxis.ReportPOSITION;
                            break;
                        case ExpressionType.FORM:
                            axis.setDefault = reportAxis.ReportFORM;
                            break;
                        case ExpressionType.ANGLETOX:
                            axis.setDefault = reportAxis.ReportAngleToX;
                            break;
                        case ExpressionType.ANGLETOY:
                            axis.setDefault = reportAxis.ReportAngleToY;
                            break;
                        case ExpressionType.ANGLETOZ:
                            axis.setDefault = reportAxis.ReportAngleToZ;
                            break;
                        case ExpressionType.Parallelism:
                            axis.setDefault = reportAxis.ReportPARALLELISM;
                            break;
                        case ExpressionType.Perpendicularity:
                            axis.setDefault = reportAxis.ReportPERPENDICULARITY;
                            break;
                        case ExpressionType.Concentricity:
                            axis.setDefault = reportAxis.ReportCONCENTRICITY;
                            break;
                        case ExpressionType.Cylindricity:
                            axis.setDefault = reportAxis.ReportCylindricity;
                            break;
                        case ExpressionType.RunoutCenterline:
                            axis.setDefault = reportAxis.ReportRunoutCenterline;
                            break;
                    }
                }
                return true;
            }
            return false;
        }

    }

    /// <summary>
    /// 報告軸管理器
    /// </summary>
    public class ReportAxesManager
    {
        /// <summary>
        /// Written to the saved file as the Version attribute of the root element.
        /// </summary>
        private int _ReportAxisFileSchemaNumber = 1;
        /// <summary>
        /// The order of entries here sets their FeatureType_N index in the file and decides which
        /// entry a lookup reaches first.
        /// </summary>
        private List<ReportAxisObject> _objList = new List<ReportAxisObject>();
        public ReportAxesManager()
        {
        }

        #region Initialize/Close

        /// <summary>
        /// 報告軸管理器初始化
        /// </summary>
        public void init()
        {
            // The two parts are joined by plain string concatenation, so the path separator has to
            // come from one of the two values.
            string path = NCGUtility.LocalUserPath + ConstantDef.PCD_REPORT_AXES_FILE;
            Load(path);
            SaveAs(path);
        }

        /// <summary>
        /// 關閉報告軸管理器
        /// </summary>
        public void Close()
        {
            string path = NCGUtility.LocalUserPath + ConstantDef.PCD_REPORT_AXES_FILE;
            SaveAs(path);
        }
        #endregion

        /// <summary>
        /// 初始化報告軸列表
        /// </summary>
        private void initAxesManager()
        {
            // For the 3D trajectory only Z is on by default, while the 5D trajectory shows all
            // three coordinates.
            ReportAxisObject tmpObj = new ReportAxisObject(CommandType.TRAJOP3D);
            tmpObj.AddAxis(ExpressionType.X, false);
            tmpObj.AddAxis(ExpressionType.Y, false);
            tmpObj.AddAxis(ExpressionType.Z, true);
            _objList.Add(tmpObj);

            tmpObj = new ReportAxisObject(CommandType.TRAJOP5D);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, true);
            _objList.Add(tmpObj);
            //---各元素預報告項目定義---
            // Each entry below is keyed to the measured command type whose report items its axis list
            // matches (the labels name the geometry the list was written for); entries that fit no
            // command type keep their own type and are never looked up.
            //點
            tmpObj = new ReportAxisObject(CommandType.PCD_Circle_Bore);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, false);
            tmpObj.AddAxis(ExpressionType.D, true);
            tmpObj.AddAxis(ExpressionType.POSITION, true);
            tmpObj.AddAxis(ExpressionType.FORM, true);
            _objList.Add(tmpObj);
            //線
            tmpObj = new ReportAxisObject(CommandType.PCD_Circle_Boss);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, false);
            tmpObj.AddAxis(ExpressionType.D, true);
            tmpObj.AddAxis(ExpressionType.POSITION, true);
            tmpObj.AddAxis(ExpressionType.FORM, true);
            _objList.Add(tmpObj);
            //圓柱
            tmpObj = new ReportAxisObject(CommandType.PCD_Circle_Shaft);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, false);
            tmpObj.AddAxis(ExpressionType.D, true);
            tmpObj.AddAxis(ExpressionType.POSITION, true);
            tmpObj.AddAxis(ExpressionType.RunoutCenterline, true);
            tmpObj.AddAxis(ExpressionType.FORM, true);
            _objList.Add(tmpObj);
            //槽
            tmpObj = new ReportAxisObject(CommandType.PCD_Pocket);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, false);
            tmpObj.AddAxis(ExpressionType.WIDTH, true);
            tmpObj.AddAxis(ExpressionType.ANGLE, true);
            _objList.Add(tmpObj);
            //切槽
            tmpObj = new ReportAxisObject(CommandType.PCD_Web);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, false);
            tmpObj.AddAxis(ExpressionType.WIDTH, true);
            tmpObj.AddAxis(ExpressionType.ANGLE, true);
            _objList.Add(tmpObj);
            //弧
            tmpObj = new ReportAxisObject(CommandType.PCD_Corner_Inside);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, false);
            tmpObj.AddAxis(ExpressionType.STARTANGLE, true);
            tmpObj.AddAxis(ExpressionType.ANGLE, true);
            _objList.Add(tmpObj);
            //橢圓
            tmpObj = new ReportAxisObject(CommandType.PCD_Corner_Outside);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, false);
            tmpObj.AddAxis(ExpressionType.STARTANGLE, true);
            tmpObj.AddAxis(ExpressionType.ANGLE, true);
            _objList.Add(tmpObj);
            //平面
            tmpObj = new ReportAxisObject(CommandType.PCD_Plane);
            // For the plane, X and Y start off and Z starts on, which is the opposite of most
            // features, where Z starts off.
            tmpObj.AddAxis(ExpressionType.X, false);
            tmpObj.AddAxis(ExpressionType.Y, false);
            tmpObj.AddAxis(ExpressionType.Z, true);
            tmpObj.AddAxis(ExpressionType.ANGLETOX, true);
            tmpObj.AddAxis(ExpressionType.ANGLETOY, true);
            tmpObj.AddAxis(ExpressionType.ANGLETOZ, true);
            tmpObj.AddAxis(ExpressionType.FORM, true);
            _objList.Add(tmpObj);
            //方孔
            tmpObj = new ReportAxisObject(CommandType.PCD_Line);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, false);
            tmpObj.AddAxis(ExpressionType.ANGLE, true);
            tmpObj.AddAxis(ExpressionType.FORM, true);
            _objList.Add(tmpObj);
            //圓
            tmpObj = new ReportAxisObject(CommandType.PCD_Cylinder_Bore);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, false);
            tmpObj.AddAxis(ExpressionType.D, true);
            tmpObj.AddAxis(ExpressionType.ANGLETOX, true);
            tmpObj.AddAxis(ExpressionType.ANGLETOY, true);
            tmpObj.AddAxis(ExpressionType.ANGLETOZ, true);
            tmpObj.AddAxis(ExpressionType.FORM, true);
            _objList.Add(tmpObj);

            tmpObj = new ReportAxisObject(CommandType.PCD_Cylinder_Boss);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, false);
            tmpObj.AddAxis(ExpressionType.D, true);
            tmpObj.AddAxis(ExpressionType.ANGLETOX, true);
            tmpObj.AddAxis(ExpressionType.ANGLETOY, true);
            tmpObj.AddAxis(ExpressionType.ANGLETOZ, true);
            tmpObj.AddAxis(ExpressionType.FORM, true);
            _objList.Add(tmpObj);
            //方柱
            tmpObj = new ReportAxisObject(CommandType.PCD_Cone_Inside);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, false);
            tmpObj.AddAxis(ExpressionType.ANGLE, true);
            tmpObj.AddAxis(ExpressionType.ALIGN, true);
            tmpObj.AddAxis(ExpressionType.FORM, true);
            _objList.Add(tmpObj);

            tmpObj = new ReportAxisObject(CommandType.PCD_Cone_Outside);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, false);
            tmpObj.AddAxis(ExpressionType.ANGLE, true);
            tmpObj.AddAxis(ExpressionType.ALIGN, true);
            tmpObj.AddAxis(ExpressionType.FORM, true);
            _objList.Add(tmpObj);
            //球
            tmpObj = new ReportAxisObject(CommandType.PCD_Sphere_Outside);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            // The sphere is the only geometric feature here whose Z coordinate starts on.
            tmpObj.AddAxis(ExpressionType.Z, true);
            tmpObj.AddAxis(ExpressionType.D, true);
            tmpObj.AddAxis(ExpressionType.FORM, true);
            _objList.Add(tmpObj);

            // Sector, chamfer and taper report only an angle.
            tmpObj = new ReportAxisObject(CommandType.GEOSECTOR);
            tmpObj.AddAxis(ExpressionType.ANGLE, true);
            _objList.Add(tmpObj);

            tmpObj = new ReportAxisObject(CommandType.GEOCHAMFER);
            tmpObj.AddAxis(ExpressionType.ANGLE, true);
            _objList.Add(tmpObj);

            tmpObj = new ReportAxisObject(CommandType.GEOTAPER);
            tmpObj.AddAxis(ExpressionType.ANGLE, true);
            _objList.Add(tmpObj);

            tmpObj = new ReportAxisObject(CommandType.PCD_Point);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, false);
            _objList.Add(tmpObj);

            tmpObj = new ReportAxisObject(CommandType.PCD_Skewed_Point);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, false);
            _objList.Add(tmpObj);

            tmpObj = new ReportAxisObject(CommandType.GEOPLANE3D);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, false);
            tmpObj.AddAxis(ExpressionType.ANGLETOZ, true);
            tmpObj.AddAxis(ExpressionType.ANGLETOX, true);
            _objList.Add(tmpObj);

            tmpObj = new ReportAxisObject(CommandType.GEOSPHERE3D);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, false);
            tmpObj.AddAxis(ExpressionType.D, true);
            tmpObj.AddAxis(ExpressionType.FORM, true);
            _objList.Add(tmpObj);

            // Constructed point, line and circle: the axes their XML output writes.
            tmpObj = new ReportAxisObject(CommandType.PCD_Construct_Point);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, false);
            _objList.Add(tmpObj);

            tmpObj = new ReportAxisObject(CommandType.PCD_Construct_Line);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, false);
            tmpObj.AddAxis(ExpressionType.ANGLE, true);
            _objList.Add(tmpObj);

            tmpObj = new ReportAxisObject(CommandType.PCD_Construct_Circle);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, false);
            tmpObj.AddAxis(ExpressionType.D, true);
            tmpObj.AddAxis(ExpressionType.FORM, true);
            _objList.Add(tmpObj);

            tmpObj = new ReportAxisObject(CommandType.PCD_Construct_Cylinder);
            tmpObj.AddAxis(ExpressionType.X, true);
            tmpObj.AddAxis(ExpressionType.Y, true);
            tmpObj.AddAxis(ExpressionType.Z, false);
            tmpObj.AddAxis(ExpressionType.D, true);
            tmpObj.AddAxis(ExpressionType.ANGLETOZ, true);
            tmpObj.AddAxis(ExpressionType.ANGLETOX, true);
            tmpObj.AddAxis(ExpressionType.Cylindricity, true);
            _objList.Add(tmpObj);
            //距離
            tmpObj = new ReportAxisObject(CommandType.PCD_Dimension_Distance);
            tmpObj.AddAxis(ExpressionType.DISTBETWEEN, true);
            _objList.Add(tmpObj);
            //夾角
            tmpObj = new ReportAxisObject(CommandType.PCD_Dimension_Angle);
            tmpObj.AddAxis(ExpressionType.ANGLE, true);
            _objList.Add(tmpObj);
            #region 公差
            //平行度
            tmpObj = new ReportAxisObject(CommandType.PCD_Dimension_Parallelism);
            tmpObj.AddAxis(ExpressionType.ANGLE, true);
            tmpObj.AddAxis(ExpressionType.Parallelism, true);
            _objList.Add(tmpObj);
            //垂直度
            tmpObj = new ReportAxisObject(CommandType.PCD_Dimension_Perpendicularity);
            tmpObj.AddAxis(ExpressionType.ANGLE, true);
            tmpObj.AddAxis(ExpressionType.Perpendicularity, true);
            _objList.Add(tmpObj);
            //同心度
            tmpObj = new ReportAxisObject(CommandType.PCD_Location_Concentricity);
            tmpObj.AddAxis(ExpressionType.Concentricity, true);
            _objList.Add(tmpObj);
            #endregion 公差
        }

        /// <summary>
        /// 找出跟指定類型相符的報告軸類別
        /// </summary>
        /// <param name="cmdType">指定的類型</param>
        /// <param name="axisObj">輸出物件</param>
        /// <returns></returns>
        public bool getAxisObjectByType(CommandType cmdType, out ReportAxisObject axisObj)
        {
            axisObj = null;
            if (_objList.Count > 0)
            {
                System.Collections.IEnumerator enumerator = (System.Collections.IEnumerator)_objList.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    axisObj = enumerator.Current as ReportAxisObject;
                    if (axisObj.featureType == cmdType)
                        return true;
                }
            }
            // A type without an entry gets an empty one with no axes, not another type's entry.
            axisObj = new ReportAxisObject(cmdType);
            return false;
        }

        /// <summary>
        /// 另存新檔
        /// </summary>
        /// <param name="fullName">檔案位置</param>
        /// <returns></returns>
        public bool SaveAs(string fullName)
        {
            try
            {

                //IO物件
                XmlDocument xdoc = new XmlDocument();
                // With whitespace preserved, XmlDocument.Save writes the nodes without adding
                // indentation.
                xdoc.PreserveWhitespace = true;
                XmlDeclaration xmlDeclaration = xdoc.CreateXmlDeclaration("1.0", System.Text.Encoding.Unicode.EncodingName, "yes");
                xdoc.AppendChild(xmlDeclaration);
                XmlComment comment = xdoc.CreateComment("NC Gage Axes Report");
                xdoc.AppendChild(comment);
                XmlElement root = xdoc.CreateNode(XmlNodeType.Element, "ReportAxis", string.Empty) as XmlElement;
                xdoc.AppendChild(root);
                // The same schema number is written on every save; nothing in this class reads it
                // back.
                XMLUtilities.AddAttribute(xdoc, root, "Version", _ReportAxisFileSchemaNumber, true);

                XmlElement tableNode = xdoc.CreateElement("AxisTable");
                // After a single init, FeatureCount is 32.
                XMLUtilities.AddAttribute(xdoc, tableNode, "FeatureCount", _objList.Count, true);
                root.AppendChild(tableNode);
                //儲存所有類別
                System.Collections.IEnumerator enumerator = (System.Collections.IEnumerator)_objList.GetEnumerator();
                int i = 0;
                while (enumerator.MoveNext())
                {
                    ReportAxisObject axisObj = enumerator.Current as ReportAxisObject;
                    // Element names carry a running index, so the first entry becomes
                    // FeatureType_0 and, after one init, the last becomes FeatureType_31. A reader
                    // has to match on this prefix and not on a single repeated name.
                    string key = string.Format("FeatureType_{0}", i);
                    i++;
                    XmlElement itemNode = xdoc.CreateElement(key);
                    // The enum names are stored as text: for example, Type is written as GEOPOINT
                    // and Name as COORDINATE_X.
                    XMLUtilities.AddAttribute(xdoc, itemNode, "Type", axisObj.featureType.ToString(), true);
                    XMLUtilities.AddAttribute(xdoc, itemNode, "AxesCount", axisObj.axesSettings.Count, true);
                    tableNode.AppendChild(itemNode);
                    //每一個類別都有N根軸
                    System.Collections.IEnumerator enumeratorAxis = (System.Collections.IEnumerator)axisObj.axesSettings.GetEnumerator();
                    // The axis index starts again at 0 under each feature, so Axis_0 appears once
                    // per feature element.
                    int j = 0;
                    while (enumeratorAxis.MoveNext())
                    {
                        key = string.Format("Axis_{0}", j);
                        j++;
                        ReportAxis axis = enumeratorAxis.Current as ReportAxis;
                        XmlElement axisNode = xdoc.CreateElement(key);
                        XMLUtilities.AddAttribute(xdoc, axisNode, "Name", axis.AxisName.ToString(), true);
                        XMLUtilities.AddAttribute(xdoc, axisNode, "SetDefault", axis.setDefault, true);
                        itemNode.AppendChild(axisNode);
                    }
                }
                //檔案刪除再新建
                File.Delete(fullName);
                // FileShare.ReadWrite lets other handles open the file for reading or writing
                // while this stream writes it.
                using (var fileStream = new FileStream(fullName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                {
                    xdoc.Save(fileStream);
                    fileStream.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                // Reports the failure message to the info manager and then to the exception log;
                // the method then returns false instead of throwing.
                NCGUtility.InfoManager.AddInformation("ReportAxisManager Save Exception >> {0}", ex.Message);
                LogFileOutput.Bugout.CreateException(ex);
            }
            return false;
        }

        /// <summary>
        /// Builds the in-memory table by calling initAxesManager, and returns true unless that call
        /// throws. An exception is logged and gives false.
        /// </summary>
        public bool Load(string fullName)
        {
            try
            {
                initAxesManager();
                return true;
            }
            catch (Exception ex)
            {
                NCGUtility.InfoManager.AddInformation("ReportAxisManager Load Exception >> {0}", ex.Message);
                LogFileOutput.Bugout.CreateException(ex);
            }
            return false;
        }
    }
}

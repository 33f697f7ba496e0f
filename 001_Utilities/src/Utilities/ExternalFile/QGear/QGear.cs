using System;
using System.Collections.Generic;
using GlobalResource;
using Utilities.ExternalFile.QuindosGear;
using Utilities.LogFileOutput;
using System.IO;
using System.Xml.Serialization;

namespace Utilities.ExternalFile.QGear
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class MeasurementDefinitionComponentFeatureMeasuredResultsData {
        
        private Point pointField;
        private Vector vectorField;
        private string dataIDField;
        private double tipRadiusField;

        private bool tipRadiusFieldSpecified;

        /// <remarks/>
        public Point Point {
            get {
                return this.pointField;
            }
            set {
                this.pointField = value;
            }
        }

        /// <remarks/>
        public Vector Vector {
            get {
                return this.vectorField;
            }
            set {
                this.vectorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DataID {
            get {
                return this.dataIDField;
            }
            set {
                this.dataIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double TipRadius {
            get {
                return this.tipRadiusField;
            }
            set {
                this.tipRadiusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TipRadiusSpecified {
            get {
                return this.tipRadiusFieldSpecified;
            }
            set {
                this.tipRadiusFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class GearData {
        
        private object[] itemsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("MeasurementDefinition", typeof(MeasurementDefinition))]
        [System.Xml.Serialization.XmlElementAttribute("Point", typeof(Point))]
        [System.Xml.Serialization.XmlElementAttribute("Rotary", typeof(Rotary))]
        [System.Xml.Serialization.XmlElementAttribute("Vector", typeof(Vector))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }

    public class QGearDataProvider
    {

        MeasurementDefinition m_GearData;
        string pathToXsd = NCGUtility.AppInstalledFolder + GlobalResource.ConstantDef.PCD_TABLE_GEAR_DATA_SCHEMA;
        public QGearDataProvider() { }

        #region File Saves/Loads Functions
        public bool LoadDataFile(string fullPath)
        {
            bool bRet = false;
            try
            {
                if (!File.Exists(fullPath)) return bRet;
                using (FileStream fs = new FileStream(fullPath, FileMode.Open))
                {
                    if (XMLUtilities.Validate(fs, pathToXsd))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(MeasurementDefinition));
                        m_GearData = (MeasurementDefinition)serializer.Deserialize(fs);
                        bRet = true;
                    }
                    else
                    {
                        Bugout.WriteFile(DebugLevels.DebugEnabled, "Validation of source data of Gear measurement is failed. Source file is located at {0}", fullPath);
                        bRet = false;
                    }
                    fs.Close();
                }
            }
            catch (Exception e)
            {
                bRet = false;
                Bugout.CreateException(e);
            }

            return bRet;
        }

        public bool SaveDataFile(string fullPath)
        {
            bool bRet = false;
            try
            {
                using (FileStream fs = new FileStream(fullPath, FileMode.Create))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(MeasurementDefinition));
                    serializer.Serialize(fs, m_GearData);
                    bRet = true;
                }
            }
            catch (Exception e)
            {
                bRet = false;
                Bugout.CreateException(e);
            }

            return bRet;
        }
        #endregion

        private void GetComponents(ref List<MeasurementDefinitionComponent> componentList)
        {
            if (m_GearData != null)
            {
                foreach (MeasurementDefinitionComponent c in m_GearData.component)
                {
                    componentList.Add(c);
                }
            }
        }

        private bool GetComponent(string ComponentName, ref MeasurementDefinitionComponent component)
        {
            bool bRet = false;
            component = null;
            if (m_GearData != null)
            {
                List<MeasurementDefinitionComponent> ComponentList = new List<MeasurementDefinitionComponent>();
                GetComponents(ref ComponentList);
                if (ComponentList.Count > 0)
                {
                    foreach (MeasurementDefinitionComponent comp in ComponentList)
                    {
                        if (comp.Name == ComponentName)
                        {
                            component = comp;
                            bRet = true;
                            break;
                        }
                    }
                }
            }
            return bRet;
        }

        private bool GetComponent(GearType GearType, ref MeasurementDefinitionComponent component)
        {
            bool bRet = false;
            component = null;
            if (m_GearData != null)
            {
                List<MeasurementDefinitionComponent> ComponentList = new List<MeasurementDefinitionComponent>();
                GetComponents(ref ComponentList);
                if (ComponentList.Count > 0)
                {
                    foreach (MeasurementDefinitionComponent comp in ComponentList)
                    {
                        if (comp.Type == GearType)
                        {
                            component = comp;
                            bRet = true;
                            break;
                        }
                    }
                }
            }
            return bRet;            
        }
        
        private bool GetComponentFeatures(GearType GearType, out List<MeasurementDefinitionComponentFeature> featureList)
        {
            bool bRet = false;
            featureList = new List<MeasurementDefinitionComponentFeature>();
            if (m_GearData != null)
            {
                MeasurementDefinitionComponent comp = new MeasurementDefinitionComponent();
                bool bGetComponent = GetComponent(GearType, ref comp);
                if (bGetComponent)
                {
                    foreach (MeasurementDefinitionComponentFeature feature in comp.Features)
                    {
                        featureList.Add(feature);
                        bRet = true;
                    }
                }
            }
            return bRet;
        }

        private bool GetPath(GearType GearType, MeasurementDefinitionComponentFeature feature, out MeasurementDefinitionComponentFeaturePath featurePath)
        {
            bool bRet = false;
            featurePath = null;
            featurePath = feature.Path; 
            bRet = true;
            return bRet;
        }

        // Get Path Objects from Quindos
        public bool GetPathObjects(GearType GearType, out List<Gear3DPath> gearPath)
        {
            bool bRet = false;
            gearPath = new List<Gear3DPath>();
            try
            {
                List<MeasurementDefinitionComponentFeature> MDCFList;
                bool bget = this.GetComponentFeatures(GearType, out MDCFList);
                
                // Build Up Objects
                for (int i = 0; i < MDCFList.Count; i++)
                {
                    MeasurementDefinitionComponentFeature feature = MDCFList[i];
                    Gear3DPath gPath = new Gear3DPath();
                    gPath.Comment = feature.Comment;
                    gPath.FeatureName = feature.Name;

                    MeasurementDefinitionComponentFeaturePath mPath = feature.Path;
                    if (bget && mPath.PathObject.Length != 0)
                    {
                        gPath.PrehitDistance = mPath.Prehit;
                        gPath.SearchDistance = mPath.Search;
                        gPath.RetractDistance = mPath.Retract;
                        for (int j = 0; j < mPath.PathObject.Length; j++)
                        {
                            MeasurementDefinitionComponentFeaturePathPathObject mPathObject = mPath.PathObject[j];
                            IPathObject pathObj = null;
                            if (mPathObject == null) continue;
                            if (mPathObject.ObjectType == eObjectType.Move)
                            {
                                pathObj = gPath.AddPathObject(ePathType.Move, mPathObject.Point.X, mPathObject.Point.Y, mPathObject.Point.Z);
                            }
                            else if (mPathObject.ObjectType == eObjectType.Rotate)
                            {
                                pathObj = gPath.AddPathObject(ePathType.Rotate, mPathObject.Rotary.A, mPathObject.Rotary.B, mPathObject.Rotary.C);
                            }
                            else if (mPathObject.ObjectType == eObjectType.Probe)
                            {
                                pathObj = gPath.AddPathObject(ePathType.Probe, mPathObject.Point.X, mPathObject.Point.Y, mPathObject.Point.Z, mPathObject.Vector.I, mPathObject.Vector.J, mPathObject.Vector.K);
                            }
                            pathObj.ID = mPathObject.Id;
                            pathObj.MotionType = eMotionType.Absolute;
                        }
                    }
                    gearPath.Add(gPath);
                }
                bRet = true;
            }
            catch (Exception e)
            {
                Bugout.WriteException(e);
                bRet = false;
            }
            return bRet;
        }

        public bool SavePathObjects(GearType GearType, List<Gear3DPath> gearPathList, bool SaveMeasured = false)
        {
            bool bRet = false;
            List<MeasurementDefinitionComponentFeature> objFeatureList = new List<MeasurementDefinitionComponentFeature>();
            MeasurementDefinitionComponentFeaturePath mPath = null;
            bool bget = this.GetComponentObjects(GearType, ref objFeatureList);
            if (!bget) return bRet;
            if (objFeatureList.Count == 0) return bRet;
            for (int i = 0; i < objFeatureList.Count && i < gearPathList.Count; i++)
            {
                Gear3DPath gPath = gearPathList[i];
                MeasurementDefinitionComponentFeature feature = objFeatureList[i];
                feature.Comment = gPath.Comment;
                feature.Name = gPath.FeatureName;
                feature.Type = gPath.FeatureType.ToString();

                mPath = feature.Path;
                mPath.Prehit = gPath.PrehitDistance;
                mPath.PrehitSpecified = true;
                mPath.Search = gPath.SearchDistance;
                mPath.SearchSpecified = true;
                mPath.Retract = gPath.RetractDistance;
                mPath.RetractSpecified = true;
                mPath.NumberOfObjects = gPath.PathObjects.Count;
                mPath.NumberOfObjectsSpecified = true;
                MeasurementDefinitionComponentFeaturePathPathObject[] pObjects = new MeasurementDefinitionComponentFeaturePathPathObject[gPath.PathObjects.Count];
                for (int j = 0; j < gPath.PathObjects.Count; j++)
                {
                    IPathObject pathObj = gPath.PathObjects[j];
                    MeasurementDefinitionComponentFeaturePathPathObject pObj = new MeasurementDefinitionComponentFeaturePathPathObject();
                    pObj.Id = pathObj.ID;
                    pObj.ObjectType = toObjectType(pathObj.PathType);
                    pObj.ObjectTypeSpecified = true;
                    pObj.Type = pathObj.MotionType.ToString();
                    switch (pathObj.PathType)
                    {
                        case ePathType.Move:
                            PathMove pm = (PathMove)pathObj;
                            pObj.Point = new Point();
                            pObj.Point.X = pm.XYZ[0];
                            pObj.Point.XSpecified = true;
                            pObj.Point.Y = pm.XYZ[1];
                            pObj.Point.YSpecified = true;
                            pObj.Point.Z = pm.XYZ[2];
                            pObj.Point.ZSpecified = true;
                            break;
                        case ePathType.Probe:
                            PathProbe pp = (PathProbe)pathObj;
                            pObj.Point = new Point();
                            pObj.Point.X = pp.XYZ[0];
                            pObj.Point.XSpecified = true;
                            pObj.Point.Y = pp.XYZ[1];
                            pObj.Point.YSpecified = true;
                            pObj.Point.Z = pp.XYZ[2];
                            pObj.Point.ZSpecified = true;

                            pObj.Vector = new Vector();
                            pObj.Vector.I = pp.IJK[0];
                            pObj.Vector.ISpecified = true;
                            pObj.Vector.J = pp.IJK[1];
                            pObj.Vector.JSpecified = true;
                            pObj.Vector.K = pp.IJK[2];
                            pObj.Vector.KSpecified = true;
                            break;
                        case ePathType.Rotate:
                            PathRotate pr = (PathRotate)pathObj;
                            pObj.Rotary = new Rotary();
                            pObj.Rotary.A = pr.ABC[0];
                            pObj.Rotary.ASpecified = true;
                            pObj.Rotary.B = pr.ABC[1];
                            pObj.Rotary.BSpecified = true;
                            pObj.Rotary.C = pr.ABC[2];
                            pObj.Rotary.CSpecified = true;
                            break;
                    }
                    pObjects[j] = pObj;
                }
                mPath.PathObject = pObjects;
                if (SaveMeasured)
                {
                    if (feature.MeasuredResults == null)
                    {
                        feature.MeasuredResults = new MeasurementDefinitionComponentFeatureMeasuredResults();
                    }
                    MeasurementDefinitionComponentFeatureMeasuredResults MR = feature.MeasuredResults;
                    MR.Count = gPath.MeasuredPoints.Count;
                    MR.CountSpecified = true;
                    MeasurementDefinitionComponentFeatureMeasuredResultsData[] MRData = new MeasurementDefinitionComponentFeatureMeasuredResultsData[gPath.MeasuredPoints.Count];
                    for (int j = 0; j < gPath.MeasuredPoints.Count; j++)
                    {
                        MeasurementDefinitionComponentFeatureMeasuredResultsData MRD = new MeasurementDefinitionComponentFeatureMeasuredResultsData();
                        GearMeasurePoint gPoint = gPath.MeasuredPoints[j] as GearMeasurePoint;
                        MRD.DataID = gPoint.ID;
                        MRD.Point = new Point();
                        MRD.Point.X = gPoint.XYZ[0];
                        MRD.Point.XSpecified = true;
                        MRD.Point.Y = gPoint.XYZ[1];
                        MRD.Point.YSpecified = true;
                        MRD.Point.Z = gPoint.XYZ[2];
                        MRD.Point.ZSpecified = true;
                        MRD.Vector = new Vector();
                        MRD.Vector.I = gPoint.IJK[0];
                        MRD.Vector.ISpecified = true;
                        MRD.Vector.J = gPoint.IJK[1];
                        MRD.Vector.JSpecified = true;
                        MRD.Vector.K = gPoint.IJK[2];
                        MRD.Vector.KSpecified = true;
                        MRD.TipRadius = gPoint.TipRadius;
                        MRD.TipRadiusSpecified = true;
                        MRData[j] = MRD;
                    }
                    MR.Data = MRData;
                }

                bRet = true;
            }

            return bRet;
        }

        private bool GetComponentObjects(GearType GearType, ref List<MeasurementDefinitionComponentFeature> featureList)
        {
            bool bRet = false;
            if (m_GearData != null)
            {
                MeasurementDefinitionComponent comp = null;
                GetComponent(GearType, ref comp);
                if (comp != null)
                {
                    for (int i = 0; i < comp.Features.Length; i++)
                    {
                        featureList.Add(comp.Features[i]);
                    }
                    bRet = true;
                }
            }
            return bRet;
        }
        private eObjectType toObjectType(ePathType ptype)
        {
            eObjectType eType = eObjectType.Move;
            switch (ptype)
            {
                case ePathType.Move:
                    eType = eObjectType.Move;
                    break;
                case ePathType.Probe:
                    eType = eObjectType.Probe;
                    break;
                case ePathType.Rotate:
                    eType = eObjectType.Rotate;
                    break;
            }
            return eType;
        }
        private ePathType toPathType(eObjectType obType)
        {
            ePathType eType = ePathType.Move;
            switch (obType)
            {
                case eObjectType.Move:
                    eType = ePathType.Move;
                    break;
                case eObjectType.Probe:
                    eType = ePathType.Probe;
                    break;
                case eObjectType.Rotate:
                    eType = ePathType.Rotate;
                    break;
            }
            return eType;
        }

    }

}// end of namespace.

/*
 * Path of one gear feature (for example one flank): its name and type, the prehit, search and
 * retract distances, the ordered path objects and, after execution, the measured points (one per
 * probing object). Save and Load keep the path inside a measuring program's XML.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Utilities.ExternalFile.QuindosGear
{
    /// <summary>
    /// Keeps the path objects and the measured points in two separate collections. Save writes both
    /// under one parent element and Load reads that layout back. Load appends rather than replaces,
    /// so loading twice into the same instance duplicates every object and point.
    /// </summary>
    public class Gear3DPath : IFeature
    {
        #region Variables
        /// <summary>
        /// The PathObjects getter exposes this same list, so callers can change it directly. The
        /// list order is the running order, and AddPathObject and Load only ever append to its end.
        /// </summary>
        private List<IPathObject> m_pathObjects = new List<IPathObject>();
        /// <summary>
        /// The setter can replace this collection with another one or with null, which is why Save
        /// and Load both check it for null before use.
        /// </summary>
        private MeasuredDataCollection m_measuredPoints = new MeasuredDataCollection();
        #endregion

        #region Constructors
        /// <summary>
        /// Text properties start as empty strings rather than null, and the three distances stay at
        /// 0 until they are set or loaded.
        /// </summary>
        public Gear3DPath()
        {
            Comment = string.Empty;
            FeatureName = string.Empty;
            FeatureType = GearType.Gear;
        }
        #endregion

        #region Properties
        public string Comment { get; set; }

        public string FeatureName { get; set; }

        public GearType FeatureType { get; set; }

        public double PrehitDistance { get; set; }

        public double SearchDistance { get; set; }

        public double RetractDistance { get; set; }

        /// <summary>
        /// Path objects in running order.
        /// </summary>
        public List<IPathObject> PathObjects
        {
            get { return m_pathObjects; }
        }

        /// <summary>
        /// Measured points, one per probing object once the path has run.
        /// </summary>
        public MeasuredDataCollection MeasuredPoints
        {
            get { return m_measuredPoints; }
            set { m_measuredPoints = value; }
        }

        /// <summary>
        /// Number of points the path measures: its probing objects.
        /// </summary>
        public int NumberofMeasuredPoints
        {
            get
            {
                // Walks the whole list on every read and counts only Probe objects. For example,
                // the objects Move, Probe, Probe, Rotate give 2.
                int count = 0;
                foreach (IPathObject obj in m_pathObjects)
                {
                    if (obj.PathType == ePathType.Probe)
                        count++;
                }
                return count;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Appends a move (x, y, z) or a rotation (a, b, c) and returns it; a probing object needs the
        /// direction as well (other overload).
        /// </summary>
        public IPathObject AddPathObject(ePathType type, double v1, double v2, double v3)
        {
            IPathObject obj;
            // Move treats v1..v3 as X, Y, Z and builds a PathMove, while Rotate treats them as A,
            // B, C and builds a PathRotate. Probe, or any other value, throws before anything is
            // added to the list.
            switch (type)
            {
                case ePathType.Move:
                    obj = new PathMove(v1, v2, v3);
                    break;
                case ePathType.Rotate:
                    obj = new PathRotate(v1, v2, v3);
                    break;
                default:
                    throw new ArgumentException("A probing object needs a direction", "type");
            }
            m_pathObjects.Add(obj);
            return obj;
        }

        /// <summary>
        /// Appends a probing object at (x, y, z) with direction (i, j, k) and returns it.
        /// </summary>
        public IPathObject AddPathObject(ePathType type, double x, double y, double z, double i, double j, double k)
        {
            // Any type other than Probe is passed to the three-value overload and i, j, k are
            // dropped. This lets Load use this overload for both Move and Probe objects.
            if (type != ePathType.Probe)
                return AddPathObject(type, x, y, z);
            IPathObject obj = new PathProbe(x, y, z, i, j, k);
            m_pathObjects.Add(obj);
            return obj;
        }

        /// <summary>
        /// Writes the path as attributes and children of xmlParent.
        /// </summary>
        public void Save(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            // The feature's own values become attributes of the element the caller passes in. No
            // wrapper element is created for them.
            XMLUtilities.AddAttribute(xmlDoc, xmlParent, "Name", FeatureName);
            XMLUtilities.AddAttribute(xmlDoc, xmlParent, "Comment", Comment);
            XMLUtilities.AddAttribute(xmlDoc, xmlParent, "Type", FeatureType);
            XMLUtilities.AddAttribute(xmlDoc, xmlParent, "Prehit", PrehitDistance);
            XMLUtilities.AddAttribute(xmlDoc, xmlParent, "Search", SearchDistance);
            XMLUtilities.AddAttribute(xmlDoc, xmlParent, "Retract", RetractDistance);

            // The PathObjects element is written even when the list is empty. Each object's
            // coordinates are written by casting it to the concrete class that matches its
            // PathType. An IPathObject of another class that reports Move, Probe or Rotate would
            // therefore fail the cast.
            XmlElement xmlObjects = XMLUtilities.AddElement(xmlDoc, xmlParent, "PathObjects");
            foreach (IPathObject obj in m_pathObjects)
            {
                XmlElement xmlObj = XMLUtilities.AddElement(xmlDoc, xmlObjects, "PathObject");
                XMLUtilities.AddAttribute(xmlDoc, xmlObj, "ID", obj.ID);
                XMLUtilities.AddAttribute(xmlDoc, xmlObj, "PathType", obj.PathType);
                XMLUtilities.AddAttribute(xmlDoc, xmlObj, "MotionType", obj.MotionType);
                switch (obj.PathType)
                {
                    case ePathType.Move:
                        XMLUtilities.AddAttribute(xmlDoc, xmlObj, "XYZ", ((PathMove)obj).XYZ);
                        break;
                    case ePathType.Probe:
                        XMLUtilities.AddAttribute(xmlDoc, xmlObj, "XYZ", ((PathProbe)obj).XYZ);
                        XMLUtilities.AddAttribute(xmlDoc, xmlObj, "IJK", ((PathProbe)obj).IJK);
                        break;
                    case ePathType.Rotate:
                        XMLUtilities.AddAttribute(xmlDoc, xmlObj, "ABC", ((PathRotate)obj).ABC);
                        break;
                }
            }

            // The MeasuredPoints element is always written, so it is empty when the collection is
            // null or has no points.
            XmlElement xmlPoints = XMLUtilities.AddElement(xmlDoc, xmlParent, "MeasuredPoints");
            if (m_measuredPoints != null)
            {
                foreach (IDataResult point in m_measuredPoints)
                {
                    XmlElement xmlPoint = XMLUtilities.AddElement(xmlDoc, xmlPoints, "Point");
                    XMLUtilities.AddAttribute(xmlDoc, xmlPoint, "ID", point.ID);
                    XMLUtilities.AddAttribute(xmlDoc, xmlPoint, "FeatureID", point.FeatureID);
                    XMLUtilities.AddAttribute(xmlDoc, xmlPoint, "XYZ", point.XYZ);
                    XMLUtilities.AddAttribute(xmlDoc, xmlPoint, "IJK", point.IJK);
                    XMLUtilities.AddAttribute(xmlDoc, xmlPoint, "ABC", point.ABC);
                    XMLUtilities.AddAttribute(xmlDoc, xmlPoint, "Compensation", point.CompensationValue);
                    // Only GearMeasurePoint entries carry a TipRadius. Other IDataResult entries
                    // are written without it, but Load rebuilds every point as a GearMeasurePoint.
                    GearMeasurePoint gp = point as GearMeasurePoint;
                    if (gp != null)
                        XMLUtilities.AddAttribute(xmlDoc, xmlPoint, "TipRadius", gp.TipRadius);
                }
            }
        }

        /// <summary>
        /// Reads a path written by Save; the path objects and points read are appended.
        /// </summary>
        public void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            // Each attribute changes its property only when GetAttribute reports it was read, so
            // absent attributes keep the values the instance already holds.
            string text;
            if (XMLUtilities.GetAttribute(xmlDoc, xmlParent, "Name", out text))
                FeatureName = text;
            if (XMLUtilities.GetAttribute(xmlDoc, xmlParent, "Comment", out text))
                Comment = text;
            GearType type;
            if (XMLUtilities.GetAttribute(xmlDoc, xmlParent, "Type", out type))
                FeatureType = type;
            double d;
            if (XMLUtilities.GetAttribute(xmlDoc, xmlParent, "Prehit", out d))
                PrehitDistance = d;
            if (XMLUtilities.GetAttribute(xmlDoc, xmlParent, "Search", out d))
                SearchDistance = d;
            if (XMLUtilities.GetAttribute(xmlDoc, xmlParent, "Retract", out d))
                RetractDistance = d;

            XmlElement xmlObjects = XMLUtilities.GetElement(xmlDoc, xmlParent, "PathObjects");
            if (xmlObjects != null)
            {
                // Non-element nodes and elements with another name are skipped. A PathObject whose
                // PathType cannot be read is dropped entirely.
                foreach (XmlNode node in xmlObjects.ChildNodes)
                {
                    XmlElement xmlObj = node as XmlElement;
                    if (xmlObj == null || xmlObj.Name != "PathObject")
                        continue;

                    ePathType pathType;
                    if (!XMLUtilities.GetAttribute(xmlDoc, xmlObj, "PathType", out pathType))
                        continue;
                    double[] xyz = new double[3];
                    double[] ijk = new double[3];
                    IPathObject obj;
                    // Rotations are stored under ABC and every other type under XYZ, matching
                    // Save. The return values of these coordinate reads are not checked here.
                    if (pathType == ePathType.Rotate)
                    {
                        XMLUtilities.GetAttribute(xmlDoc, xmlObj, "ABC", ref xyz, 3);
                        obj = AddPathObject(pathType, xyz[0], xyz[1], xyz[2]);
                    }
                    else
                    {
                        // IJK is read for Move objects too, but the seven-value overload passes
                        // Move on to the three-value one, which discards it.
                        XMLUtilities.GetAttribute(xmlDoc, xmlObj, "XYZ", ref xyz, 3);
                        XMLUtilities.GetAttribute(xmlDoc, xmlObj, "IJK", ref ijk, 3);
                        obj = AddPathObject(pathType, xyz[0], xyz[1], xyz[2], ijk[0], ijk[1], ijk[2]);
                    }
                    // ID and MotionType are not constructor arguments, so they are set on the
                    // object after AddPathObject has already put it into the list.
                    if (XMLUtilities.GetAttribute(xmlDoc, xmlObj, "ID", out text))
                        obj.ID = text;
                    eMotionType motion;
                    if (XMLUtilities.GetAttribute(xmlDoc, xmlObj, "MotionType", out motion))
                        obj.MotionType = motion;
                }
            }

            XmlElement xmlPoints = XMLUtilities.GetElement(xmlDoc, xmlParent, "MeasuredPoints");
            if (xmlPoints != null)
            {
                // The setter may have left the collection null, and it must exist before points
                // are appended.
                if (m_measuredPoints == null)
                    m_measuredPoints = new MeasuredDataCollection();
                foreach (XmlNode node in xmlPoints.ChildNodes)
                {
                    XmlElement xmlPoint = node as XmlElement;
                    if (xmlPoint == null || xmlPoint.Name != "Point")
                        continue;

                    // Every saved point comes back as a GearMeasurePoint, whatever class it had
                    // when saved.
                    GearMeasurePoint point = new GearMeasurePoint();
                    double[] v = new double[3];
                    if (XMLUtilities.GetAttribute(xmlDoc, xmlPoint, "XYZ", ref v, 3))
                        point.XYZ = v;
                    // A new array is taken before each read because the previous array may now
                    // belong to the point. Reusing it would make XYZ, IJK and ABC share one array,
                    // so the last read would overwrite all three.
                    v = new double[3];
                    if (XMLUtilities.GetAttribute(xmlDoc, xmlPoint, "IJK", ref v, 3))
                        point.IJK = v;
                    v = new double[3];
                    if (XMLUtilities.GetAttribute(xmlDoc, xmlPoint, "ABC", ref v, 3))
                        point.ABC = v;
                    if (XMLUtilities.GetAttribute(xmlDoc, xmlPoint, "ID", out text))
                        point.ID = text;
                    if (XMLUtilities.GetAttribute(xmlDoc, xmlPoint, "FeatureID", out text))
                        point.FeatureID = text;
                    if (XMLUtilities.GetAttribute(xmlDoc, xmlPoint, "Compensation", out d))
                        point.CompensationValue = d;
                    // When TipRadius is absent, the point keeps the value GearMeasurePoint starts
                    // with.
                    if (XMLUtilities.GetAttribute(xmlDoc, xmlPoint, "TipRadius", out d))
                        point.TipRadius = d;
                    m_measuredPoints.Add(point);
                }
            }
        }
        #endregion
    }
}

/*
 * Models tool entries and chooses which of their values apply to a given tool kind.
 * AbstractMazatrolToolData holds the raw numbers and maps ToolOffsetType requests to them.
 * MazatrolToolDataItem adds name, part, suffix and nominal codes, builds a display string from
 * string resources and lists value types by tool name. MazatrolToolData wraps a list of items as a
 * ToolOffsetData and forwards lookups and type listing to the item at ActiveIndex, giving null or
 * an empty list when the list is shorter than ActiveIndex + 1.
 */
using System;
using System.Collections.Generic;
using GlobalResource;

namespace Utilities.SupportInterface
{
    /*! @struct BaseData
     *  @brief tool data base structure
     */
    public abstract class AbstractMazatrolToolData
    {
        public int ToolEntryNumber;      /**< TD Nubmer */
        public double WearCompX;           /**< offset amount of X wear(factor value : 10^-4)*/
        public double WearCompY;           /**< offset amount of Y wear(factor value : 10^-4)*/
        public double WearCompZ;           /**< offset amount of Z wear(factor value : 10^-4)*/
        public double ToolLength;          /**< tool length data(factor value : 10^-4)*/
        public double ToolLengthB;         /**< tool length data(factor value : 10^-4)*/
        public double Diameter;            /**< bail end mill/end mill/face mill/milling cutter types: tool nose radius(factor value : 10^-3) other types: tool nose direction angle(factor value : 10^-2)*/
        public double ToolSetX;            /**< tool setting location value @ X-axis */
        public double ToolSetZ;            /**< tool setting location value @ Z-axis */

        public AbstractMazatrolToolData()
        {
        }

        /// <summary>
        /// Length and LengthA both read ToolLength, so either request returns the same number;
        /// WearR, and any type not matched here, leaves value null.
        /// </summary>
        public void GetValueByType(ToolOffsetType toType, out object value)
        {
            value = null;
            switch (toType)
            {
                case ToolOffsetType.WearX: value = (object)this.WearCompX;
                    break;
                case ToolOffsetType.WearY: value = (object)this.WearCompY;
                    break;
                case ToolOffsetType.WearZ: value = (object)this.WearCompZ;
                    break;
                case ToolOffsetType.Length: value = (object)this.ToolLength;
                    break;
                case ToolOffsetType.LengthA: value = (object)this.ToolLength;
                    break;
                case ToolOffsetType.LengthB: value = (object)this.ToolLengthB;
                    break;
                case ToolOffsetType.Diameter: value = (object)this.Diameter;
                    break;
                case ToolOffsetType.ToolSetX: value = (object)this.ToolSetX;
                    break;
                case ToolOffsetType.ToolSetZ: value = (object)this.ToolSetZ;
                    break;
                case ToolOffsetType.WearR:
                    value = null;
                break;
            }
        }
    }

    /*! @struct MAZ_TOOL_DATA
     *  @brief tool data structure
     */
    public class MazatrolToolDataItem : AbstractMazatrolToolData
    {
        public MAZ_TD_NAME m_TDName;  /**< tool name */
        public MAZ_TD_PART m_PartType;       /**< tool use parts */
        public MAZ_TD_SUFFIX m_Suffix;        /**< tool type sub classification */
        public uint m_Nom;           /**< tool diameter(nominal diameter) */

        /// <summary>
        /// Calling MazNameTypeToString here is what sets m_IsValid, and its returned string is
        /// discarded. The flag turns true once the name maps to a non-empty resource string, and
        /// nothing in this class sets it back to false, so the item stays valid even if m_TDName is
        /// later changed to an unknown code.
        /// </summary>
        public bool IsValid
        {
            get
            {
                MazNameTypeToString(this.m_TDName);
                return this.m_IsValid;
            }
        }

        /// <summary>
        /// Starts false; reading it directly before IsValid or getToolDisplayName has run gives
        /// false even for a known name.
        /// </summary>
        public bool m_IsValid = false;

        public MazatrolToolDataItem()
        {
        }

        public MazatrolToolDataItem(ushort toolEntryNumber)
        {
            ToolEntryNumber = toolEntryNumber;
        }

        /// <summary>
        /// Raw byte codes are cast to the enums without a range check, so an unknown code yields an
        /// enum value that no switch below matches: the display name stays empty and IsValid stays
        /// false.
        /// </summary>
        public MazatrolToolDataItem(ushort toolEntryNumber, byte name, byte part, uint nominal, byte suffix)
        {
            ToolEntryNumber = toolEntryNumber;
            m_TDName = (MAZ_TD_NAME)name;
            m_PartType = (MAZ_TD_PART)part;
            m_Nom = nominal;
            m_Suffix = (MAZ_TD_SUFFIX)suffix;
        }

        /// <summary>
        /// Only these eight names get a display string, and they are exactly the names
        /// MazNominalToString can scale, so every returned string has a nominal part; any other
        /// name returns false with an empty string.
        /// </summary>
        public bool getToolDisplayName(out string dispName)
        {
            bool bRet = false;
            if (m_TDName == MAZ_TD_NAME.BCK_FACE || m_TDName == MAZ_TD_NAME.FCE_MILL || m_TDName == MAZ_TD_NAME.END_MILL ||
                m_TDName == MAZ_TD_NAME.OTHER || m_TDName == MAZ_TD_NAME.BAL_EMIL || m_TDName == MAZ_TD_NAME.GENERAL || 
                m_TDName == MAZ_TD_NAME.GROOVE || m_TDName == MAZ_TD_NAME.SPECIAL)
            {
                // A NORMAL suffix becomes an empty field, which leaves a trailing space; for
                // example END_MILL, OUT, m_Nom 100 and NORMAL give the name and part resource
                // strings, then "10" and a trailing space.
                string suffixString = (m_Suffix == MAZ_TD_SUFFIX.NORMAL) ? string.Empty : m_Suffix.ToString();

                // The parts are joined with single spaces, so a part code that is not among the
                // five handled ones leaves two spaces in a row.
                dispName = string.Format("{0} {1} {2} {3}", MazNameTypeToString(m_TDName), MazPartTypeToString(m_PartType), MazNominalToString(m_Nom), suffixString);

                bRet = true;
            }
            else
            {
                dispName = string.Empty;
            }
            return bRet;
        }

        /// <summary>
        /// Maps a tool name to its resource string and, as a side effect, marks the item valid when
        /// that string is non-empty; all six tap variants share one TAP string.
        /// </summary>
        private string MazNameTypeToString(MAZ_TD_NAME pName)
        {
            string strName = string.Empty;
            switch (pName)
            {
                case MAZ_TD_NAME.CTR_DR: strName = StringRes.MAZ_TD_NAME_1_CTR_DR;      //"CEN DRIL"; 
                                         break;
                case MAZ_TD_NAME.DRILL: strName = StringRes.MAZ_TD_NAME_2_DRILL;       //"DRILL"; 
                                        break;
                case MAZ_TD_NAME.REAMER: strName = StringRes.MAZ_TD_NAME_3_REAMER;      //"REAM"; 
                                         break;
                case MAZ_TD_NAME.TAP_M: 
                case MAZ_TD_NAME.TAP_UN: 
                case MAZ_TD_NAME.TAP_PT: 
                case MAZ_TD_NAME.TAP_PF: 
                case MAZ_TD_NAME.TAP_PS: 
                case MAZ_TD_NAME.TAP_OTHER: strName = StringRes.MAZ_TD_NAME_456789_TAP; //"TAP"; 
                                         break;
                case MAZ_TD_NAME.BCK_FACE: strName = StringRes.MAZ_TD_NAME_10_BCK_FACE; //"BCK FACE";
                                         break;
                case MAZ_TD_NAME.BOR_BAR: strName = StringRes.MAZ_TD_NAME_11_BOR_BAR;  //"BOR BAR";
                                         break;
                case MAZ_TD_NAME.B_B_BAR: strName = StringRes.MAZ_TD_NAME_12_B_B_BAR;  //"B B BAR";
                                         break;
                case MAZ_TD_NAME.CHAMFER: strName = StringRes.MAZ_TD_NAME_13_CHAMFER;  //"CHAMFER";
                                         break;
                case MAZ_TD_NAME.FCE_MILL: strName = StringRes.MAZ_TD_NAME_14_FCE_MILL; //"FCE MILL";
                                         break;
                case MAZ_TD_NAME.END_MILL: strName = StringRes.MAZ_TD_NAME_15_END_MILL; //"END MILL";
                                         break;
                case MAZ_TD_NAME.OTHER: strName = StringRes.MAZ_TD_NAME_16_OTHER; //"OTHER";
                                         break;
                case MAZ_TD_NAME.CHIP_VAC: strName = StringRes.MAZ_TD_NAME_17_CHIP_VAC; //"CHIP VAC";
                                         break;
                case MAZ_TD_NAME.TOL_SENS: strName = StringRes.MAZ_TD_NAME_18_TOL_SENS; //"TOQ SENS";
                                         break;
                case MAZ_TD_NAME.BAL_EMIL: strName = StringRes.MAZ_TD_NAME_19_BAL_EMIL; //"BAL EMIL";
                                         break;
                case MAZ_TD_NAME.GENERAL: strName = StringRes.MAZ_TD_NAME_33_GENERAL; //"GENERAL";
                                         break;
                case MAZ_TD_NAME.GROOVE: strName = StringRes.MAZ_TD_NAME_34_GROOVE;  //"GROOVE";
                                         break;
                case MAZ_TD_NAME.SPECIAL: strName = StringRes.MAZ_TD_NAME_43_SPECIAL; //"SPECIAL";
                                         break;
                default: strName = string.Empty; 
                    break;
            }

            // The test is on the resulting string, so a known name whose resource text is empty
            // would still leave the item invalid.
            if (strName != string.Empty)
                m_IsValid = true;

            return strName;
        }

        /// <summary>
        /// Part codes outside the five cases fall through and give an empty string instead of an
        /// error.
        /// </summary>
        private string MazPartTypeToString(MAZ_TD_PART part)
        {
            string strPart = string.Empty;
            switch (part)
            {
                case MAZ_TD_PART.OUT: strPart = StringRes.MAZ_TD_PART_1_OUT;              //"OUT";
                                         break;
                case MAZ_TD_PART.IN: strPart = StringRes.MAZ_TD_PART_2_IN;              //"IN";
                                        break;
                case MAZ_TD_PART.EDGE: strPart = StringRes.MAZ_TD_PART_3_EDGE;             //"EDGE";
                                         break;
                case MAZ_TD_PART.IN_BACK: strPart = StringRes.MAZ_TD_PART_4_IN_BACK;          //"IN BACK";
                                         break;
                case MAZ_TD_PART.EDGE_BACK: strPart = StringRes.MAZ_TD_PART_5_EDGE_BACK;        //"EDGE BACK";
                                         break;
            }
            return strPart;
        }

        
        /// <summary>
        /// The switch reads m_TDName, not the argument, to pick the scale. BCK_FACE, FCE_MILL,
        /// END_MILL, OTHER and BAL_EMIL multiply by 0.1, and GENERAL, GROOVE and SPECIAL by 0.01,
        /// so m_Nom 2500 shows as 250 for END_MILL and 25 for GROOVE, formatted with the current
        /// culture. Other names give an empty string.
        /// </summary>
        private string MazNominalToString(double nominal)
        {
            string strNom = string.Empty;

            switch (m_TDName)
            {
                case MAZ_TD_NAME.BCK_FACE: strNom = System.Convert.ToString(nominal * 0.1);
                    break;
                case MAZ_TD_NAME.FCE_MILL: strNom = System.Convert.ToString(nominal * 0.1);
                    break;
                case MAZ_TD_NAME.END_MILL: strNom = System.Convert.ToString(nominal * 0.1); 
                    break;
                case MAZ_TD_NAME.OTHER: strNom = System.Convert.ToString(nominal * 0.1);    
                    break;
                case MAZ_TD_NAME.BAL_EMIL: strNom = System.Convert.ToString(nominal * 0.1);  
                    break;
                case MAZ_TD_NAME.GENERAL: strNom = System.Convert.ToString(nominal * 0.01);  
                    break;
                case MAZ_TD_NAME.GROOVE: strNom = System.Convert.ToString(nominal * 0.01);  
                    break;
                case MAZ_TD_NAME.SPECIAL: strNom = System.Convert.ToString(nominal * 0.01);  
                    break;
            }
            return strNom;
        }

        /// <summary>
        /// ToolSetX and ToolSetZ always come first and WearX, WearY and WearZ always last; the
        /// middle entries depend on the tool name, and a name matching no case gets only those
        /// five.
        /// </summary>
        private void GetValueTypeList(MAZ_TD_NAME mazName, out List<ToolOffsetType> ofTypeList)
        {
            ofTypeList = new List<ToolOffsetType>();
            ofTypeList.Add(ToolOffsetType.ToolSetX);
            ofTypeList.Add(ToolOffsetType.ToolSetZ);

            switch (mazName)
            {
                case MAZ_TD_NAME.CTR_DR: 
                case MAZ_TD_NAME.DRILL:  
                case MAZ_TD_NAME.REAMER: 
                case MAZ_TD_NAME.TAP_M: 
                case MAZ_TD_NAME.TAP_UN: 
                case MAZ_TD_NAME.TAP_PT: 
                case MAZ_TD_NAME.TAP_PF: 
                case MAZ_TD_NAME.TAP_PS: 
                case MAZ_TD_NAME.TAP_OTHER:
                case MAZ_TD_NAME.BCK_FACE:
                case MAZ_TD_NAME.BOR_BAR:
                case MAZ_TD_NAME.B_B_BAR:
                case MAZ_TD_NAME.CHAMFER:
                case MAZ_TD_NAME.CHIP_VAC:
                case MAZ_TD_NAME.TOL_SENS:
                    // These names list one Length, which GetValueByType reads from ToolLength.
                    ofTypeList.Add(ToolOffsetType.Length);
                    break;
                case MAZ_TD_NAME.FCE_MILL:
                case MAZ_TD_NAME.END_MILL:
                case MAZ_TD_NAME.OTHER:
                case MAZ_TD_NAME.BAL_EMIL:
                    ofTypeList.Add(ToolOffsetType.Length);
                    // Diameter is listed only here; the other name groups never offer it, though
                    // GetValueByType would still answer it.
                    ofTypeList.Add(ToolOffsetType.Diameter);
                    break;
                case MAZ_TD_NAME.GENERAL:
                case MAZ_TD_NAME.GROOVE:  
                case MAZ_TD_NAME.SPECIAL:
                    // These list LengthA and LengthB instead of Length; LengthA is read from the
                    // same ToolLength field.
                    ofTypeList.Add(ToolOffsetType.LengthA);
                    ofTypeList.Add(ToolOffsetType.LengthB);
                    break;
            }
            ofTypeList.Add(ToolOffsetType.WearX);
            ofTypeList.Add(ToolOffsetType.WearY);
            ofTypeList.Add(ToolOffsetType.WearZ);
        }

        /// <summary>
        /// Uses the item's own m_TDName, so the list follows whatever name code the item currently
        /// holds.
        /// </summary>
        public void GetValueTypeList(out List<ToolOffsetType> ofTypeList)
        {
            GetValueTypeList(m_TDName, out ofTypeList);
        }
    }

    public class MazatrolToolData : ToolOffsetData
    {
        /// <summary>
        /// Items for one offset; lookups use only the one at ActiveIndex, while the unit converter
        /// rescales every item.
        /// </summary>
        public List<MazatrolToolDataItem> ToolData;
        public int ActiveIndex = 0;

        public MazatrolToolData(int tofsNumber)
            : base((ushort)tofsNumber)
        {
            ToolData = new List<MazatrolToolDataItem>();
        }

        /// <summary>
        /// Indexes the list directly, so unlike GetValueByType it throws
        /// ArgumentOutOfRangeException when no item exists at ActiveIndex.
        /// </summary>
        public MazatrolToolDataItem ActiveDataItem
        {
            get
            {
                return ToolData[ActiveIndex];
            }
        }

        public override void GetValueByType(ToolOffsetType toType, out object value)
        {
            value = null;
            // For ActiveIndex 2 at least three items are needed; an empty list leaves value null.
            if (ToolData != null && ToolData.Count >= ActiveIndex + 1)
                ToolData[ActiveIndex].GetValueByType(toType, out value);
        }

        public override void GetValueTypeList(out List<ToolOffsetType> toTypeList)
        {
            toTypeList = new List<ToolOffsetType>();
            // With no active item, the empty list made above is returned; otherwise the out call
            // replaces it with the item's own list.
            if (ToolData != null && ToolData.Count >= ActiveIndex + 1)
                ToolData[ActiveIndex].GetValueTypeList(out toTypeList);
        }
    }
}

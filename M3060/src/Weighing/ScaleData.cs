using System;

namespace M3060.Weighing
{
    /// <summary>
    /// One data block from the SCL1: driver, as Scale.getEventData unpacks it. Weights are given
    /// back as text with the driver's number of decimal places.
    /// </summary>
    public class ScaleData
    {
        private double m_Gross;
        private double m_Tare;
        private double m_Net;
        private double m_ActiveValue;
        private int m_ADCounts;
        private bool m_Motion;
        private bool m_CenterZero;
        private bool m_OverLoad;
        private bool m_UnderLoad;
        private bool m_HoldEnabled;
        private UNITS m_CurrentUnitOfMeasure;
        private byte m_DecimalPlaces;
        private VALUE_TYPE m_ActiveValueType;
        private bool m_MotionBlanking;

        /// <summary>
        /// Empty data: zero weights, no flags set.
        /// </summary>
        public ScaleData()
        {
        }

        /// <summary>
        /// The arguments follow the driver block: gross, tare, net, active value, division,
        /// capacity, accumulated total and an unused double; A/D counts and accumulation count;
        /// the motion, centre of zero, overload, underload and hold flags; the unit, the number
        /// of decimal places and the active value type. Division, capacity and the accumulation
        /// values are not kept.
        /// </summary>
        public ScaleData(double gross, double tare, double net, double activeValue,
                         double division, double capacity, double accumTotal, double unused,
                         int adCounts, int accumCount,
                         bool motion, bool centerZero, bool overLoad, bool underLoad, bool holdEnabled,
                         UNITS unit, byte decimalPlaces, VALUE_TYPE activeValueType, bool motionBlanking)
        {
            m_Gross = gross;
            m_Tare = tare;
            m_Net = net;
            m_ActiveValue = activeValue;
            m_ADCounts = adCounts;
            m_Motion = motion;
            m_CenterZero = centerZero;
            m_OverLoad = overLoad;
            m_UnderLoad = underLoad;
            m_HoldEnabled = holdEnabled;
            m_CurrentUnitOfMeasure = unit;
            m_DecimalPlaces = decimalPlaces;
            m_ActiveValueType = activeValueType;
            m_MotionBlanking = motionBlanking;
        }

        private string FormatWeight(double weight)
        {
            return weight.ToString("F" + m_DecimalPlaces.ToString());
        }

        public string Gross
        {
            get { return FormatWeight(m_Gross); }
        }

        public string Tare
        {
            get { return FormatWeight(m_Tare); }
        }

        public string Net
        {
            get { return FormatWeight(m_Net); }
        }

        /// <summary>
        /// The displayed value; blank while the scale is in motion when motion blanking is on.
        /// </summary>
        public string ActiveValue
        {
            get
            {
                if (m_MotionBlanking && m_Motion)
                {
                    return "";
                }
                return FormatWeight(m_ActiveValue);
            }
        }

        public VALUE_TYPE ActiveValueType
        {
            get { return m_ActiveValueType; }
        }

        public string ADCounts
        {
            get { return m_ADCounts.ToString(); }
        }

        public UNITS CurrentUnitOfMeasure
        {
            get { return m_CurrentUnitOfMeasure; }
        }

        public bool Motion
        {
            get { return m_Motion; }
        }

        public bool CenterZero
        {
            get { return m_CenterZero; }
        }

        public bool OverLoad
        {
            get { return m_OverLoad; }
        }

        public bool UnderLoad
        {
            get { return m_UnderLoad; }
        }

        public bool HoldEnabled
        {
            get { return m_HoldEnabled; }
        }
    }
}

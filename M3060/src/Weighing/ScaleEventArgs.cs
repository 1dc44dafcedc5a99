using System;

namespace M3060.Weighing
{
    /// <summary>
    /// Carries the data of one display update.
    /// </summary>
    public class DisplayUpdateEventArgs : EventArgs
    {
        private ScaleData m_RequestData;

        public DisplayUpdateEventArgs(SCALE_STATUS status, ScaleData data)
        {
            m_RequestData = data;
        }

        public ScaleData RequestData
        {
            get { return m_RequestData; }
        }
    }

    /// <summary>
    /// Result of a zero request.
    /// </summary>
    public class ScaleZeroRequestEventArgs : EventArgs
    {
        private ZERO_REQUEST_RESULTS m_Result;

        public ScaleZeroRequestEventArgs(ZERO_REQUEST_RESULTS result)
        {
            m_Result = result;
        }

        public ZERO_REQUEST_RESULTS Result
        {
            get { return m_Result; }
        }
    }

    /// <summary>
    /// Result of a tare request.
    /// </summary>
    public class ScaleTareRequestEventArgs : EventArgs
    {
        private TARE_REQUEST_RESULTS m_Result;

        public ScaleTareRequestEventArgs(TARE_REQUEST_RESULTS result)
        {
            m_Result = result;
        }

        public TARE_REQUEST_RESULTS Result
        {
            get { return m_Result; }
        }
    }

    /// <summary>
    /// Result of a print request and the weights that were printed.
    /// </summary>
    public class ScalePrintRequestEventArgs : EventArgs
    {
        private PRINT_REQUEST_RESULTS m_Result;
        private ScaleData m_RequestData;

        public ScalePrintRequestEventArgs(PRINT_REQUEST_RESULTS result, ScaleData data)
        {
            m_Result = result;
            m_RequestData = data;
        }

        public PRINT_REQUEST_RESULTS Result
        {
            get { return m_Result; }
        }

        public ScaleData RequestData
        {
            get { return m_RequestData; }
        }
    }

    /// <summary>
    /// Result of an accumulate request and the weights that were accumulated.
    /// </summary>
    public class ScaleAccumRequestEventArgs : EventArgs
    {
        private ACCUM_REQUEST_RESULTS m_Result;
        private ScaleData m_RequestData;

        public ScaleAccumRequestEventArgs(ACCUM_REQUEST_RESULTS result, ScaleData data)
        {
            m_Result = result;
            m_RequestData = data;
        }

        public ACCUM_REQUEST_RESULTS Result
        {
            get { return m_Result; }
        }

        public ScaleData RequestData
        {
            get { return m_RequestData; }
        }
    }
}

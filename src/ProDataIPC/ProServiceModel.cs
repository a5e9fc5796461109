using System;

namespace ProDataIPC
{
    /// <summary>   The Client part of the NCC/Pro-Service client-server API (data services) solution. </summary>
    public class ProServiceModel
    {
        public bool m_bExited;     // true if we have exited ProService, stops operations and display "connect to project" menu item
        public bool m_bInitialized;// true if we have initialized, for operations and display "connect to project" menu item

        ProDataServerModel IPCChannel = new ProDataServerModel();// server calls go through here

        ///
        /// <summary> Creates a new instance of the ProServiceModel class. </summary>
        public ProServiceModel()
        {
            IPCChannel = new ProDataServerModel();
        }

      

        /// <summary> Sends a command to ProService and waits for a reply. </summary>
        ///
        /// <param name="byteStreamOut">    The data to send to ProService. </param>
        /// <param name="dwIgnoreReturnVal">Not used.</param>
        ///
        /// <returns>   The command, or the returned buffer of data from ProService. </returns>
        private byte[] MessageToNCCEX(byte[] byteStreamOut, int dwIgnoreReturnVal)
        {
            byte[] result = null;

            lock (this)
            {
                result = IPCChannel.InvokeCommand(byteStreamOut);
            }

            return result;
        }

        /// <summary> Sends a command over to ProService with the corresponding data </summary>
        ///
        /// <param name="ipcCommand">   (in out) . </param>
        ///
        /// <returns>   true on success. </returns>
        internal bool ExchangeCommand(ref IPCCommand ipcCommand)
        {
            // try to send the message
            byte[] byteArray = MessageToNCCEX(ipcCommand.OutputToServer(), -1);
            // check if ProService (or the projhost process holding the channel to us) has gone down
            if (byteArray == null || byteArray.Length == 0)
            {
                CheckCommunicationStatus();
                // Throw an exception and make sure the API handles it.
                throw new CommunicationException();
            }

            // inform command of returned data
            if (!ipcCommand.InputFromServer(byteArray))
            {
                // Command generated an error in ServiceModel process
                CheckCommunicationStatus();
                // Throw an exception and make sure the API handles it.
                throw new CommunicationException();
            }

            return true;
        }


        /// <summary>   Sends a command over to ProService and waits for a reply. </summary>
        ///
        /// <param name="byteStreamOut">    The command to send over to ProService. </param>
        ///
        /// <returns>   a byte[], the reply from ProService.. </returns>
        internal byte[] SendBytes(byte[] byteStreamOut)
        {
            return MessageToNCCEX(byteStreamOut, -1);
        }

        /// <summary> Checks communication status - has the server gone down? </summary>
        private void CheckCommunicationStatus()
        {
        }

        #region IProServerFileServer
        /// <summary> Initialize connection with server. </summary>
        ///
        /// <returns> true if it succeeds, false if it fails. </returns>
        public bool Initialize()
        {
            IPCCommand ipcCommand = new IPCCommand(IPCCommand.Command.Initialize);
            ExchangeCommand(ref ipcCommand);

            m_bInitialized = true;

            return ipcCommand.GetReturnIntData() == 1;
        }

        /// <summary> Let's ProService know we're outta here.</summary>
        ///
        /// <returns> true if it succeeds, false if it fails. </returns>
        public bool Exit()
        {
            IPCCommand ipcCommand = new IPCCommand(IPCCommand.Command.Exit);

            try
            {
                ExchangeCommand(ref ipcCommand);
                m_bInitialized = false;
            }
            finally
            {
                m_bExited = true;
            }

            return ipcCommand.GetReturnIntData() == 1;
        }
        #endregion

    }
}

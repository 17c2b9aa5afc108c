namespace de.alvavex.comod.common
{
    /// <summary>
    /// Define method for managing properties
    /// </summary>
    public interface IComodBase
    {
        #region Set
        /// <summary>
        /// Setting values for the available properties
        /// </summary>
        /// <param name="name">Name of the property</param>
        /// <param name="value">Value of the property to be set</param>
        void SetProperty(string name, string value);

        /// <summary>
        /// Setting values for the available properties
        /// </summary>
        /// <param name="name">Name of the property</param>
        /// <param name="value">Value of the property to be set</param>
        void SetProperty(string name, bool value);

        /// <summary>
        /// Setting values for the available properties
        /// </summary>
        /// <param name="name">Name of the property</param>
        /// <param name="value">Value of the property to be set</param>
        void SetProperty(string name, int value);

        /// <summary>
        /// Setting values for the available properties
        /// </summary>
        /// <param name="name">Name of the property</param>
        /// <param name="buffer">Value of the property to be set</param>
        void SetProperty(string name, byte[] buffer);
        #endregion
        #region Get
        /// <summary>
        /// Getting the bool values of the available properties
        /// </summary>
        /// <param name="name">Name of the property</param>
        /// <returns>Property value</returns>
        bool GetBoolProperty(string name);

        /// <summary>
        /// Getting the int values of the available properties
        /// </summary>
        /// <param name="name">Name of the property</param>
        /// <returns>Property value</returns>
        int GetIntProperty(string name);

        /// <summary>
        /// Getting the string values of the available properties
        /// </summary>
        /// <param name="name">Name of the property</param>
        /// <returns>Property value</returns>
        string GetStringProperty(string name);

        /// <summary>
        /// Error code of the most recent failed call; pass it to GetErrorText to get a message.
        /// </summary>
        int GetLastError();

        /// <summary>
        /// Message for the error that GetLastError reports.
        /// </summary>
        string GetLastErrorText();

        /// <summary>
        /// Message for any error code, for example one kept from an earlier call.
        /// </summary>
        string GetErrorText(int errorCode);

        /// <summary>
        /// Version as a single unsigned number; GetVersionText gives the readable form.
        /// </summary>
        uint GetVersion();

        /// <summary>
        /// Readable form of the same version that GetVersion returns.
        /// </summary>
        string GetVersionText();

        #endregion

    }
}

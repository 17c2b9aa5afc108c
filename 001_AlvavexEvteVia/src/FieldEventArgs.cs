using System;

namespace Alvavex.EvteVia 
{
  /// <summary>
  /// Contains the event arguments for the field based events of the Viewer
  /// </summary>  
  public class FieldEventArgs : EventArgs
  {
    //******************************************************
    // Member
    //******************************************************
    private string m_FieldName;
    private string m_Value;
    private bool m_Cancel;

    #region Methods

    /// <summary>
    /// Constructor
    /// </summary>
    public FieldEventArgs()
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="p_Name">Name of the field</param>
    /// <param name="p_Value">Value of the field</param>
    public FieldEventArgs(string p_Name, string p_Value)
    {
      m_FieldName = p_Name;
      m_Value = p_Value;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Name of the field
    /// </summary>
    public string Name
    {
      get { return m_FieldName; }
      set { m_FieldName = value; }
    }

    /// <summary>
    /// Value of the field
    /// </summary>
    public string Value
    {
      get { return m_Value; }
      set { m_Value = value; }
    }

    /// <summary>
    /// Flag if the action should be cancelled
    /// </summary>
    public bool Cancel
    {
      get { return m_Cancel; }
      set { m_Cancel = value; }
    }
    #endregion
  }
}

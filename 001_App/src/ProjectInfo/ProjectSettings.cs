/*
 * Holds a project's descriptive text (name, title, location, notes) and the designer and
 * organisation details. The parameterless constructor seeds the designer name, organisation name
 * and address from the new-file defaults that GetSettingsObject fetches from the application
 * settings store. The copy constructor and CopyFrom duplicate every field, and LoadDefaults
 * re-applies only the three default-backed fields.
 */
using System;
using System.Text;
namespace ProjectInfo
{
  public class ProjectSettings
  {
    /// <summary>
    /// Fields are typed as object, but every getter casts them back to string.
    /// </summary>
    private object projectName;
    private object projectTitle;
    private object location;
    private object userName;
    private object organisationName;
    private object address;
    private object notes;
    public ProjectSettings()
    {
      JunctionDefaults.NewFileDefaults defaults = GetSettingsObject();
      userName = defaults.DefaultDesignerNameForNewFiles;
      organisationName = defaults.DefaultCompanyNameForNewFiles;
      address = defaults.DefaultCompanyAddressForNewFiles;
    }
    /// <summary>
    /// Skips the defaults lookup entirely, since CopyFrom overwrites all seven fields.
    /// </summary>
    public ProjectSettings(ProjectSettings a)
    {
      CopyFrom(a);
    }

    public string ProjectName
    {
      get
      {
        return(string)projectName;
      }
      set
      {
        projectName = value;
      }
    }
    public string ProjectTitle
    {
      get
      {
        return(string)projectTitle;
      }
      set
      {
        projectTitle = value;
      }
    }
    public string Notes
    {
      get
      {
        return(string)notes;
      }
      set
      {
        notes = value;
      }
    }
    public string Location
    {
      get
      {
        return(string)location;
      }
      set
      {
        location = value;
      }
    }
    public string UserName
    {
      get
      {
        return(string)userName;
      }
      set
      {
        userName = value;
      }
    }
    /// <summary>
    /// Splits the user name on single spaces and takes the first character of each non-empty piece,
    /// so "Ann  Lee" gives "AL". The user name must not be null.
    /// </summary>
    public string GetInitials()
    {
      StringBuilder a = new StringBuilder();
      string[] b = ((string)userName).Split(new char[]{' '});
      for (int i = 0; i < b.Length; i++)
      {
        string e = b[i];
        if (e.Length != 0)
        {
          a.Append(e.Substring(0, 1));
        }
      }
      return a.ToString();
    }
    public string OrganisationName
    {
      get
      {
        return(string)organisationName;
      }
      set
      {
        organisationName = value;
      }
    }
    public string Address
    {
      get
      {
        return(string)address;
      }
      set
      {
        address = value;
      }
    }
    public void CopyFrom(ProjectSettings a)
    {
      // Copies all seven fields, including the project-specific ones that LoadDefaults leaves
      // alone.
      projectName = a.projectName;
      projectTitle = a.projectTitle;
      location = a.location;
      userName = a.userName;
      organisationName = a.organisationName;
      address = a.address;
      notes = a.notes;
    }
    /// <summary>
    /// Overwrites only the designer name, organisation name and address. Project name, title,
    /// location and notes keep their values.
    /// </summary>
    public void LoadDefaults(JunctionDefaults.NewFileDefaults a)
    {
      userName = a.DefaultDesignerNameForNewFiles;
      organisationName = a.DefaultCompanyNameForNewFiles;
      address = a.DefaultCompanyAddressForNewFiles;
    }
    internal static JunctionDefaults.NewFileDefaults GetSettingsObject()
    {
      // Throws InvalidCastException if the store returns an object of any other type.
      return(JunctionDefaults.NewFileDefaults)Host.AppSettingsStore.GetJunctionSettings();
    }
  }
}

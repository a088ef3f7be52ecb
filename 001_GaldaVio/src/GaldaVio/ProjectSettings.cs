using System.Collections.Generic;

/// <summary>
/// Holds the project settings of the visualization.
/// </summary>
internal sealed class ProjectSettings
{
   /// <summary>
   /// Nullable so that a setting missing from the JSON stays null instead of becoming zero.
   /// </summary>
   private int? startUpDelay;
   private string projectName;
   private string startSheet;
   private int? width;
   private int? height;
   private List<AlarmSheetConfig> users;

   /// <summary>
   /// The JsonProperty attributes let Newtonsoft.Json read and write these internal members, which
   /// it otherwise skips.
   /// </summary>
   internal ProjectSettings()
   {
      // Starts empty so a new instance never returns null from Users. Deserializing "users": null
      // or assigning null can still make it null.
      users = new List<AlarmSheetConfig>();
   }

   /// <summary>
   /// Delay until start of the visualization
   /// </summary>

   [Newtonsoft.Json.JsonProperty("startUpDelay")]
   internal int? StartUpDelay
   {
      get
      {
         return startUpDelay;
      }
      set
      {
         startUpDelay = value;
      }
   }

   /// <summary>
   /// Project name of the visualization
   /// </summary>

   [Newtonsoft.Json.JsonProperty("projectName")]
   internal string ProjectName
   {
      get
      {
         return projectName;
      }
      set
      {
         projectName = value;
      }
   }

   /// <summary>
   /// Start sheet of the visualization
   /// </summary>

   [Newtonsoft.Json.JsonProperty("startSheet")]
   internal string StartSheet
   {
      get
      {
         return startSheet;
      }
      set
      {
         startSheet = value;
      }
   }

   /// <summary>
   /// Width of the visualization
   /// </summary>

   [Newtonsoft.Json.JsonProperty("width")]
   internal int? Width
   {
      get
      {
         return width;
      }
      set
      {
         width = value;
      }
   }

   /// <summary>
   /// Height of the visualization
   /// </summary>

   [Newtonsoft.Json.JsonProperty("height")]
   internal int? Height
   {
      get
      {
         return height;
      }
      set
      {
         height = value;
      }
   }

   /// <summary>
   /// User list
   /// </summary>

   [Newtonsoft.Json.JsonProperty("users")]
   internal List<AlarmSheetConfig> Users
   {
      get
      {
         return users;
      }
      // Replaces the list reference without copying and accepts null.
      set
      {
         users = value;
      }
   }
}

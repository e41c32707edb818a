/*
 * Returns UI text in Persian or English: callers pass an id and the Persian text, and while
 * English is active id 42, for example, is read from the embedded resource "ml_42". Ids 0 and 1
 * are control codes that change the shared language field.
 */
namespace MultiLang {
  using System;
  using System.Globalization;
  using System.Resources;
  using System.Reflection;
  using System.Threading;

  public partial class ml{
    private static System.Resources.ResourceManager resourceman = new
      System.Resources.ResourceManager(
         "AudioLogger.Client.Strings_Localized",
         Assembly.GetExecutingAssembly());
    
    static string last_lang="fa";

    public static string ml_string(int string_id,string persian_text) {

      if ( string_id == 0 ) 
        return switch_language();
      else if ( string_id == 1 ) {
        // Sets the language without changing thread cultures, and any value other than "en" acts
        // as Persian.
        last_lang= persian_text;
        return "";
      }else{
        if ( last_lang == "en" ) 
            return resourceman.GetString("ml_" + string_id);
        else
            return persian_text;
      }
      
    }
    
    /// <summary>
    /// Toggles between "en" and "fa" and sets the current thread's UI and formatting cultures to
    /// match.
    /// </summary>
    static String switch_language(){
      if ( last_lang == "en" ) { 
        last_lang = "fa";
	    Thread.CurrentThread.CurrentUICulture = new CultureInfo("fa-IR", true);
	    Thread.CurrentThread.CurrentCulture = new CultureInfo("fa-IR", true);
	  } else {
        last_lang = "en";
	    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US", true);
	    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US", true);
	  }
      return "";

    }

  }

}

/*
 * Console command that sets the localization service's test mode from a name argument. Process
 * looks the argument up in a table of lowercased enum names built once in the constructor. An
 * unknown name fails with a message listing every valid name.
 */
using System;
using System.Collections.Generic;
using System.Text;

using ZenriVik.Services.Localization;

using UnityEngine;

public class SetLocalizationTestMode : ConsoleCommand
{
  private readonly Dictionary<string, LocalizationService.LocalizationTestMode> _values = new Dictionary<string, LocalizationService.LocalizationTestMode>();

  public SetLocalizationTestMode()
  {
    DefineArg<string>(0, "mode", true);

    foreach (LocalizationService.LocalizationTestMode value in LTEnumUtils.GetEnumList<LocalizationService.LocalizationTestMode>())
    {
      // The argument is lowercased before lookup, so input in any letter case can match a key.
      _values.Add(value.ToString().ToLower(), value);
    }
  }

  protected override Output Process(CommandParameters parameters)
  {
    string mode = parameters["mode"].ValueAs<string>().ToLower();

    if (_values.ContainsKey(mode))
    {
      GameServices.Get<LocalizationService>().TestMode = _values[mode];
      return new Output(true);
    }
    else
    {
      StringBuilder sb = new StringBuilder();
      // The separator starts empty and becomes ", " after the first key, so with keys a and b the
      // list reads "a", "b" with no leading comma.
      string comma = string.Empty;
      foreach (string modeKey in _values.Keys)
      {
        sb.Append(comma);
        sb.Append('"');
        sb.Append(modeKey);
        sb.Append('"');
        comma = ", ";
      }

      return new Output(false, "Invalid parameter \"" + mode + "\", valid values are " + sb.ToString());
    }
  }

}

/*
 * Console command that switches the active locale by name. The constructor builds a lookup from
 * lowercase enum names to locale values. Process either applies the matching value to the
 * localization service or fails with a message listing every accepted name.
 */
using System;
using System.Collections.Generic;
using System.Text;

using ZenriVik.Services.Localization;

using UnityEngine;

public class SetLocale : ConsoleCommand
{
  private readonly Dictionary<string, LocalizationService.Locale> _values = new Dictionary<string, LocalizationService.Locale>();

  public SetLocale()
  {
    DefineArg<string>(0, "locale", true);

    foreach (LocalizationService.Locale value in LTEnumUtils.GetEnumList<LocalizationService.Locale>())
    {
      // Keys are lowercased, and the argument is lowercased the same way before the lookup.
      _values.Add(value.ToString().ToLower(), value);
    }
  }

  protected override Output Process(CommandParameters parameters)
  {
    string locale = parameters["locale"].ValueAs<string>().ToLower();

    if (_values.ContainsKey(locale))
    {
      GameServices.Get<LocalizationService>().CurrentLocale = _values[locale];
      return new Output(true);
    }
    else
    {
      // Builds the quoted, comma-separated list of accepted names for the failure message.
      StringBuilder sb = new StringBuilder();
      string comma = string.Empty;
      foreach (string modeKey in _values.Keys)
      {
        sb.Append(comma);
        sb.Append('"');
        sb.Append(modeKey);
        sb.Append('"');
        comma = ", ";
      }

      return new Output(false, "Invalid parameter \"" + locale + "\", valid values are " + sb.ToString());
    }
  }

}

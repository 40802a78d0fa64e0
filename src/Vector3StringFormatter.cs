/*
 * Turns a Vector3 into delimited text, using a separate decimal count for each axis. Setting a
 * decimal count stores it and rebuilds that axis's fixed-point format string. Format writes each
 * component with its own format string and the invariant culture, then joins them with Delimiter.
 */
using System.Globalization;
using UnityEngine;

public class Vector3StringFormatter
{
  public string Delimiter = ",";
  
  private int xDecimalPlaces = 2;
  private int yDecimalPlaces = 2;
  private int zDecimalPlaces = 2;

  /// <summary>
  /// The constructor's setters always replace these with "F" formats, which, unlike "n", add no
  /// group separators.
  /// </summary>
  private string xFormat = "n2";
  private string yFormat = "n2";
  private string zFormat = "n2";

  public Vector3StringFormatter(int xDecimals, int yDecimals, int zDecimals)
  {
    XDecimalPlaces = xDecimals;
    YDecimalPlaces = yDecimals;
    ZDecimalPlaces = zDecimals;
  }
  
  public int XDecimalPlaces
  {
    set
    {
      xDecimalPlaces = value;
      // A value of 3 gives "F3", so 1.23456 is written as "1.235".
      xFormat = string.Format("F{0}",value);
    }
    get { return xDecimalPlaces; }
  }


  public int YDecimalPlaces
  {
    set
    {
      yDecimalPlaces = value;
      yFormat = string.Format("F{0}",value);
    }
    get { return yDecimalPlaces; }
  }


  public int ZDecimalPlaces
  {
    set
    {
      zDecimalPlaces = value;
      zFormat = string.Format("F{0}",value);
    }
    get { return zDecimalPlaces; }
  }
  
  public string Format(Vector3 vector)
  {
    // The invariant culture always writes '.' as the decimal point, so it cannot clash with a ','
    // delimiter: (1.5, -2, 0.25) at two places each gives "1.50,-2.00,0.25".
    return string.Format("{0}{3}{1}{3}{2}", vector.x.ToString(xFormat, CultureInfo.InvariantCulture), vector.y.ToString(yFormat, CultureInfo.InvariantCulture), vector.z.ToString(zFormat, CultureInfo.InvariantCulture),Delimiter);
  }
}

/*
 * Declares three classes, two of them generic, with no members.
 */
namespace Engine.Input {
  public class VDevice {
  }
  
  public class Keyboard<ButtonT> {
  }
  
  public class XBox360Pad<ButtonT, AxisT> {
  }

}

/*
 * Wraps one or two devices with a predicate so that a condition over them can be evaluated later.
 * Each InputDeviceQuery fixes its devices and predicate at construction, and Execute runs that
 * predicate. InputDeviceList fixes only the devices and takes the predicate on each Query call.
 */
using UnityEngine;

namespace Engine.Input
{
  public class InputDeviceQuery<DeviceT1>
      where DeviceT1 : IDevice
  {

    public InputDeviceQuery(DeviceT1 device1, DevicePredicate predicate)
    {
      m_device1 = device1;
      m_query = predicate;
    }

    public bool Execute()
    {
      return m_query(m_device1);
    }

    public delegate bool DevicePredicate(DeviceT1 d1);

    private DeviceT1 m_device1;
    private DevicePredicate m_query;
  }

  public class InputDeviceQuery<DeviceT1, DeviceT2>
      where DeviceT1 : IDevice
      where DeviceT2 : IDevice
  {

    public InputDeviceQuery(DeviceT1 device1, DeviceT2 device2, DevicePredicate predicate)
    {
      m_device1 = device1;
      m_device2 = device2;
      m_query = predicate;
    }

    public bool Execute()
    {
      return m_query(m_device1, m_device2);
    }

    public delegate bool DevicePredicate(DeviceT1 d1, DeviceT2 d2);

    private DeviceT1 m_device1;
    private DeviceT2 m_device2;
    private DevicePredicate m_query;
  }

  public class InputDeviceList<DeviceT1, DeviceT2>
      where DeviceT1: IDevice
      where DeviceT2 : IDevice
  {
    public InputDeviceList(DeviceT1 device1, DeviceT2 device2)
    {
      m_device1 = device1;
      m_device2 = device2;
    }

    /// <summary>
    /// The predicate is invoked once per call on the stored devices, and its result is returned
    /// unchanged.
    /// </summary>
    public bool Query(DevicePredicate predicate)
    {
      return predicate(m_device1, m_device2);
    }

    public delegate bool DevicePredicate(DeviceT1 d1, DeviceT2 d2);

    private DeviceT1 m_device1;
    private DeviceT2 m_device2;
  }
}

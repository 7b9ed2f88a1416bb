using System;

namespace Alnotor.Licensing
{
  /// <summary>An update was refused because the licence's update subscription has ended.</summary>
  public class SupportUntilLicensingException : Exception
  {
    public SupportUntilLicensingException(string message) : base(message)
    {
    }
  }
}

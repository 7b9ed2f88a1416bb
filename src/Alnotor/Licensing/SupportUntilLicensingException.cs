using System;

namespace Alnotor.Licensing
{
  /// <summary>Обновление невозможно: подписка лицензии на обновления истекла.</summary>
  public class SupportUntilLicensingException : Exception
  {
    public SupportUntilLicensingException(string message) : base(message)
    {
    }
  }
}

/*
 * Holds one password per security level and maps it to and from the positional password list in
 * SecurityPasswordsDTO.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

#endregion

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
  public class SecurityPasswords
  {
    #region Static Methods

    public static SecurityPasswords From(SecurityPasswordsDTO pSecurityPasswordsDTO)
    {
      return new SecurityPasswords(pSecurityPasswordsDTO);
    }

    #endregion

    #region Constructor

    public SecurityPasswords(SecurityPasswordsDTO pSecurityPasswordsDTO)
    {
      Update(pSecurityPasswordsDTO);
    }

    #endregion

    #region Public Properties

    public Dictionary<SecLevel, string> Passwords { get; set; }

    #endregion

    #region Public Methods

    public SecurityPasswordsDTO ToDTO()
    {
        return new SecurityPasswordsDTO ()
        {
          SecLevelPassword = Passwords.OrderBy(p=>p.Key).Select(p =>
            new PasswordDTO ()
            {
              PasswordValue = p.Value
            }).ToList()
        };
    }

    public void Update(SecurityPasswordsDTO pSecurityPasswordsDTO)
    {
      // Replaces the dictionary and keys each password by its list position. Entry 0 becomes
      // (SecLevel)0, entry 1 becomes (SecLevel)1, and so on.
      Passwords = new Dictionary<SecLevel, string>();
      for (int i = 0; i < pSecurityPasswordsDTO.SecLevelPassword.Count; i++)
      {
        var pwd = pSecurityPasswordsDTO.SecLevelPassword[i];
        Passwords.Add((SecLevel) i, pwd.PasswordValue);
      }
    }
    #endregion
  }
}

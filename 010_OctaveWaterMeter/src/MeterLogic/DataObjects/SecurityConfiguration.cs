/*
 * Keeps a table of booleans keyed by (security level, security module) pairs and packs it to and
 * from one 32-bit mask per level in SecurityConfigurationDTO.
 */
#region

using System;
using System.Collections.Generic;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

#endregion

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
  public class SecurityConfiguration
  {
    #region Static Methods

    public static SecurityConfiguration From(SecurityConfigurationDTO pSecurityConfigurationDTO)
    {
      return new SecurityConfiguration(pSecurityConfigurationDTO);
    }

    #endregion

    #region Constructor

    public SecurityConfiguration(SecurityConfigurationDTO pSecurityConfigurationDTO)
    {
      Update(pSecurityConfigurationDTO);
    }

    #endregion

    #region Public Properties

    public Dictionary<Tuple<SecLevel, SecurityModule>, Boolean> SecurityTable { get; set; }

    #endregion

    #region Public Methods

    public SecurityConfigurationDTO ToDTO()
    {
      // Creates one word per name in SecLevel, with level values taken to run from 0 upward. Every
      // level and module pair must be in SecurityTable, or the dictionary lookup throws.
      var securityConfigurationDTO = new SecurityConfigurationDTO() {SecurityTable = new UInt32[Enum.GetNames(typeof(SecLevel)).Length] };
      for (int secLevel = 0x0; secLevel < securityConfigurationDTO.SecurityTable.Length; secLevel ++ )
      {
        UInt32 byteValue = 0x00;
        for (int securityModule = 0x0; securityModule < Enum.GetNames(typeof(SecurityModule)).Length; securityModule++)
        {
          UInt32 valueToShift = (UInt32)(SecurityTable[new Tuple<SecLevel, SecurityModule>((SecLevel) secLevel, (SecurityModule) securityModule)] ? 0x01 : 0x00);
          // Bit n holds module n. Example: modules 0 and 2 enabled gives 1 | 4 = 5.
          byteValue |= (UInt32) (valueToShift << securityModule);
        }
        securityConfigurationDTO.SecurityTable[secLevel] = byteValue;
      }
      return securityConfigurationDTO;
    }

    public void Update(SecurityConfigurationDTO pSecurityConfigurationDTO)
    {
      // Replaces the whole table. It builds one row per DTO word, reading as many low bits as
      // SecurityModule has names, so higher bits are ignored.
      SecurityTable = new Dictionary<Tuple<SecLevel, SecurityModule>, bool>();
      for (int secLevel = 0x0; secLevel < pSecurityConfigurationDTO.SecurityTable.Length; secLevel++)
      {
        for (int securityModule = 0x0; securityModule < Enum.GetNames(typeof(SecurityModule)).Length; securityModule++)
        {
          Boolean value = ((pSecurityConfigurationDTO.SecurityTable[secLevel] >> securityModule) & 0x01) == 0x01;
          SecurityTable.Add(new Tuple<SecLevel, SecurityModule>((SecLevel) secLevel, (SecurityModule) securityModule), value);
        }
      }
    }

    #endregion
  }
}

using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;

namespace Octave.Infra.SerialPorts
{
    public static class SerialPortsHelper
    {
        /// <summary>
        /// The numbers of the machine's COM ports in ascending order, for example 3 for "COM3".
        /// </summary>
        public static List<int> GetAllSerialPorts()
        {
            var ports = new List<int>();
            foreach (string name in SerialPort.GetPortNames())
            {
                if (name.StartsWith("COM") && int.TryParse(name.Substring(3), out int number))
                {
                    ports.Add(number);
                }
            }

            return ports.Distinct().OrderBy(p => p).ToList();
        }
    }
}

// Stand-in for the servo drive, a device: a Modbus RTU slave at address 1 on a serial line, with
// 65536 holding registers in memory. Function 3 reads them and function 16 writes them; any other
// function gets an exception reply (code 1, illegal function); a frame for another address or with
// a bad CRC gets no reply. Usage: mono Drive.exe PORT [FILE], FILE holding register=value lines
// (decimal) to start from. Prints "ready" once the port is open.
using System;
using System.IO;
using System.IO.Ports;

namespace Drive
{
    class Program
    {
        static ushort[] registers = new ushort[65536];

        static void Main(string[] args)
        {
            if (args.Length > 1)
            {
                foreach (string line in File.ReadAllLines(args[1]))
                {
                    string[] pair = line.Split('=');
                    if (pair.Length == 2) registers[int.Parse(pair[0])] = (ushort)int.Parse(pair[1]);
                }
            }
            SerialPort port = new SerialPort(args[0], 9600, Parity.Even, 8, StopBits.One);
            port.Open();
            Console.WriteLine("ready");
            byte[] frame = new byte[300];
            while (true)
            {
                port.ReadTimeout = SerialPort.InfiniteTimeout;
                frame[0] = (byte)port.ReadByte();
                int count = 1, length = 8;
                // The rest of a frame follows at once; a frame cut short is dropped.
                port.ReadTimeout = 100;
                try
                {
                    while (count < length)
                    {
                        frame[count++] = (byte)port.ReadByte();
                        if (count == 7 && frame[1] == 16) length = 9 + frame[6];
                    }
                }
                catch (TimeoutException)
                {
                    continue;
                }
                byte[] reply = Answer(frame, count);
                if (reply != null) port.Write(reply, 0, reply.Length);
            }
        }

        static byte[] Answer(byte[] frame, int count)
        {
            if (frame[0] != 1 || Crc(frame, count - 2) != (frame[count - 2] | frame[count - 1] << 8)) return null;
            int start = frame[2] << 8 | frame[3];
            int quantity = frame[4] << 8 | frame[5];
            byte[] reply;
            if (frame[1] == 3)
            {
                reply = new byte[5 + 2 * quantity];
                reply[2] = (byte)(2 * quantity);
                for (int i = 0; i < quantity; i++)
                {
                    ushort value = registers[(start + i) & 0xFFFF];
                    reply[3 + 2 * i] = (byte)(value >> 8);
                    reply[4 + 2 * i] = (byte)value;
                }
            }
            else if (frame[1] == 16)
            {
                for (int i = 0; i < quantity; i++)
                {
                    registers[(start + i) & 0xFFFF] = (ushort)(frame[7 + 2 * i] << 8 | frame[8 + 2 * i]);
                }
                reply = new byte[8];
                Array.Copy(frame, 2, reply, 2, 4);
            }
            else
            {
                reply = new byte[5];
                reply[1] = (byte)(frame[1] | 0x80);
                reply[2] = 1;
            }
            reply[0] = frame[0];
            if (reply[1] == 0) reply[1] = frame[1];
            int crc = Crc(reply, reply.Length - 2);
            reply[reply.Length - 2] = (byte)crc;
            reply[reply.Length - 1] = (byte)(crc >> 8);
            return reply;
        }

        static int Crc(byte[] data, int length)
        {
            int crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) == 1 ? (crc >> 1) ^ 0xA001 : crc >> 1;
                }
            }
            return crc;
        }
    }
}

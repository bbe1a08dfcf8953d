/*
 * Talks Modbus RTU over one SerialPort. SendFc3 builds a read request and SendFc16 a write
 * request, each leaving two bytes for the CRC, and both go through SendReceive, which fills in the
 * CRC, writes, reads the expected reply length and validates it. Open must succeed first, or
 * SendReceive fails at once. Calls report through a bool and modbusStatus rather than by throwing.
 * Register values travel high byte first, while the CRC goes low byte first.
 */
using System;
using System.IO.Ports;

namespace 串口测试
{
    /// <summary>
    /// Modbus RTU 主站：经串口读(功能码3)写(功能码16)驱动器的保持寄存器
    /// </summary>
    class modbus
    {
        private SerialPort sp = new SerialPort();

        /// <summary>
        /// 最近一次调用的结果，各窗口显示在状态栏
        /// </summary>
        public string modbusStatus;

        public bool Open(string portName, int baudRate, int databits, Parity parity, StopBits stopBits)
        {
            // A second Open keeps the first port's settings and ignores the new arguments.
            if (sp.IsOpen)
            {
                modbusStatus = sp.PortName + " already opened";
                return true;
            }
            try
            {
                sp.PortName = portName;
                sp.BaudRate = baudRate;
                sp.DataBits = databits;
                sp.Parity = parity;
                sp.StopBits = stopBits;
                // 没有应答时超时返回 false，不会一直等待
                sp.ReadTimeout = 500;
                sp.WriteTimeout = 500;
                sp.Open();
            }
            catch (Exception err)
            {
                modbusStatus = "Error opening " + portName + ": " + err.Message;
                return false;
            }
            modbusStatus = portName + " opened successfully";
            return true;
        }

        /// <summary>
        /// Closing a port that is not open reports failure.
        /// </summary>
        public bool Close()
        {
            if (!sp.IsOpen)
            {
                modbusStatus = sp.PortName + " not open";
                return false;
            }
            try
            {
                sp.Close();
            }
            catch (Exception err)
            {
                modbusStatus = "Error closing " + sp.PortName + ": " + err.Message;
                return false;
            }
            modbusStatus = sp.PortName + " closed successfully";
            return true;
        }

        public bool IsOpen()
        {
            return sp.IsOpen;
        }

        /// <summary>
        /// 读保持寄存器，values[0]～values[registers-1] 为读到的值
        /// </summary>
        public bool SendFc3(byte address, byte function, ushort start, ushort registers, ref ushort[] values)
        {
            // The function code comes from the caller, but the reply is parsed in the function-3
            // layout.
            byte[] request = { address, function, (byte)(start >> 8), (byte)start, (byte)(registers >> 8), (byte)registers, 0, 0 };
            // Reply: address, function, byte count, two bytes per register, two CRC bytes; 29
            // registers need 63 bytes.
            byte[] response = new byte[5 + 2 * registers];
            if (!SendReceive(request, response)) return false;
            if (response[2] != 2 * registers)
            {
                modbusStatus = "Response length error";
                return false;
            }
            for (int i = 0; i < registers; i++)
            {
                // values must already hold at least registers elements and is filled in place;
                // bytes 0x01 0x2C give 300.
                values[i] = (ushort)((response[3 + 2 * i] << 8) | response[4 + 2 * i]);
            }
            modbusStatus = "Read successful";
            return true;
        }

        /// <summary>
        /// 写多个保持寄存器
        /// </summary>
        public bool SendFc16(byte address, ushort start, ushort registers, ushort[] values)
        {
            // Layout: address, 16, start, count, byte count, data, CRC; 21 registers make 51
            // bytes.
            byte[] request = new byte[9 + 2 * registers];
            request[0] = address;
            request[1] = 16;
            request[2] = (byte)(start >> 8);
            request[3] = (byte)start;
            request[4] = (byte)(registers >> 8);
            request[5] = (byte)registers;
            request[6] = (byte)(2 * registers);
            for (int i = 0; i < registers; i++)
            {
                request[7 + 2 * i] = (byte)(values[i] >> 8);
                request[8 + 2 * i] = (byte)values[i];
            }
            // The 8-byte reply is checked only for CRC, address and function, not for matching
            // start and count.
            if (!SendReceive(request, new byte[8])) return false;
            modbusStatus = "Write successful";
            return true;
        }

        /// <summary>
        /// 发送请求(末两字节填入CRC)，等待应答填满 response；检查地址、功能码、CRC和异常应答
        /// </summary>
        private bool SendReceive(byte[] request, byte[] response)
        {
            if (!sp.IsOpen)
            {
                modbusStatus = "Serial port not open";
                return false;
            }
            // The CRC covers every byte before the last two and is stored low byte first.
            ushort crc = CRC(request, request.Length - 2);
            request[request.Length - 2] = (byte)crc;
            request[request.Length - 1] = (byte)(crc >> 8);
            int length = response.Length;
            try
            {
                // Drops stale bytes, such as a late reply to an earlier request, so they are not
                // taken as this reply.
                sp.DiscardInBuffer();
                sp.Write(request, 0, request.Length);
                int count = 0;
                while (count < length)
                {
                    // Read may return fewer bytes than asked; the loop goes on until length bytes
                    // arrive or one read waits past 500 ms.
                    count += sp.Read(response, count, length - count);
                    // 异常应答只有5个字节：地址、功能码+0x80、异常码、CRC
                    if (count >= 5 && (response[1] & 0x80) != 0) length = 5;
                }
            }
            catch (TimeoutException)
            {
                modbusStatus = "Read timeout";
                return false;
            }
            catch (Exception err)
            {
                modbusStatus = "Error in read event: " + err.Message;
                return false;
            }
            // After an exception reply, length is 5 and the CRC is checked over those five bytes.
            crc = CRC(response, length - 2);
            if (response[length - 2] != (byte)crc || response[length - 1] != (byte)(crc >> 8))
            {
                modbusStatus = "CRC error";
                return false;
            }
            // Masking with 0x7F lets an exception reply, whose function has 0x80 added, still
            // match its request.
            if (response[0] != request[0] || (response[1] & 0x7F) != request[1])
            {
                modbusStatus = "Response address or function error";
                return false;
            }
            if (length == 5)
            {
                // The exception code is shown in decimal.
                modbusStatus = "Exception code " + response[2];
                return false;
            }
            return true;
        }

        /// <summary>
        /// Modbus CRC-16: starts at 0xFFFF and shifts each byte in least significant bit first with
        /// the reflected polynomial 0xA001.
        /// </summary>
        private static ushort CRC(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                }
            }
            return crc;
        }
    }
}

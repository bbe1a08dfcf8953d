/*
 * Pairs a register address with a parameter name; the parameterless constructor leaves the address
 * 0 and the name null.
 */
namespace 串口测试.NewFolder1
{
    class ParameterInfoClass
    {
        public ushort RegAddress;
        public string ParameterName;

        public ParameterInfoClass()
        {

        }

        public ParameterInfoClass(ushort regAddress, string parameterName)
        {
            this.RegAddress = regAddress;
            this.ParameterName = parameterName;
        }
    }

}

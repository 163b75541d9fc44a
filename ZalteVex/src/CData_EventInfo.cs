/*
 * Carries no data; its only member is an empty constructor.
 */
using FensaNia;

namespace ZalteVex
{
    public class CData_EventInfo
    {
        public CData_EventInfo()
        {
        }
    }
}

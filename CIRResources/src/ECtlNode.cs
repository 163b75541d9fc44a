/*
 * Values are consecutive from 0: EM is 0, so endvalue is 11, the member count.
 */
namespace CIRResources
{
    public enum ECtlNode
    {
        EM,

        Server,

        ServerDis,

        MAgent,

        MAgentDis,

        SAgent,

        SAgentDis,

        MinEM,

        MinServer,

        MinMAgent,

        MinSAgent,

        endvalue
    }
}

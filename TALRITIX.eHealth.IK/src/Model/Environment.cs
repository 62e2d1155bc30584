/*
 * Three environments; Production is 0, so it is the default value.
 */
using System;

namespace TALRITIX.eHealth.IK.Model
{
    public enum Environment
    {
        Production,
        Test,
        Development
    }
}

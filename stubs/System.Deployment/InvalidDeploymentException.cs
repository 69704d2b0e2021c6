// Stand-in for System.Deployment.Application.InvalidDeploymentException (ClickOnce), which .NET 10 does not
// have: thrown when the deployment is read in a program the ClickOnce launcher did not start.
using System;

namespace System.Deployment.Application
{
    public class InvalidDeploymentException : SystemException
    {
        public InvalidDeploymentException()
        {
        }

        public InvalidDeploymentException(string message) : base(message)
        {
        }

        public InvalidDeploymentException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

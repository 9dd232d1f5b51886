/*
 * An exception for NFF file errors, created through the static Create factory because its
 * constructor is protected.
 */
using System;

namespace SVxConverter.NFF
{
    public class ENFFFileException : Exception
    {
        protected ENFFFileException(string errorMsg) : base(errorMsg)
        {

        }

        public static ENFFFileException Create(string errorMsg)
        {
            return new ENFFFileException(errorMsg);
        }
    }
}

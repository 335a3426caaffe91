/*
 * Declares the SOLNOTIAServer class, which has no members or behaviour.
 */
using lib_uncompress;
using System.Windows.Forms;

public class SOLNOTIAServer
{
}

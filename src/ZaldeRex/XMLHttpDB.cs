/*
 * Declares callbacks: one sends bytes and returns reply bytes, and one receives a connection, a
 * command, a total length and a completed count.
 */
using TalneRia;
using SelbeNix;

namespace ZaldeRex
{
    public delegate byte[] HttpPostDataHandler(byte[] bytSend);
    public delegate void XMLHttpDBExecutingHandler(XMLHttpConnection conn, XMLHttpCommand cmd, long ContentLength, long ContentCompleted);

}

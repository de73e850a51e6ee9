using System.Drawing.Design;

using TalneRia;
using SelbeNix;
using ZaldeRex;
using TalvaRia;
using JalroRia;

namespace EllaZo
{
}

 
using TalneRia;

namespace ZaldeRex
{
}

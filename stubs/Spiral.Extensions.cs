// A stand-in for the Spiral.Extensions library, which no registry serves: BusWorking imports its
// namespace and calls nothing in it.
namespace Spiral.Extensions {}

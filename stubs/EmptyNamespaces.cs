// Stand-in: namespaces the game's scripts import from packages that are not here (the vehicle
// package's CompleteCar and EnumSpace, and SampleClassLibrary). Nothing is used from them; they
// only have to exist, so this file is compiled into the game's own library.
namespace CompleteCar { }
namespace EnumSpace { }
namespace SampleClassLibrary { }

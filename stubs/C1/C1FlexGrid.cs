// Stand-in for the ComponentOne FlexGrid control (C1.Win.C1FlexGrid), which no package registry serves.
namespace C1.Win.C1FlexGrid
{
}

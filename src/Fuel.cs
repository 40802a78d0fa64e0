/*
 * The fuel a petrol pump's nozzle shows (FuelType picks its material).
 */
public enum Fuel
{
	breaded,
	unbreaded,
	yeastex
}

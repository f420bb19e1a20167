using UnityEngine;

/// <summary>
/// The uniform the squad wears: its number, 0 for Uniform01 up to 29 for Uniform30.
/// </summary>
public static class Uniforms
{
	private static int uniform = 0;

	public static int GetUniform()
	{
		return uniform;
	}

	/// <summary>
	/// Puts the uniform on the squad, as chosen on the squad screen or loaded by SaveSystem.
	/// </summary>
	public static void SetUniform(int number)
	{
		uniform = number;
	}
}

namespace Agilent.Vsa.IO

{
    /// <summary>
    /// ComplexPart
    /// </summary>
    public enum ComplexPart
    {
        /// <summary>Real.</summary>
        Real,

        /// <summary>Imaginary.</summary>
        Imaginary,
    }

    /// <summary>
    /// M4DataType
    /// </summary>
    public enum M4DataType
    {
        /// <summary>m4iDOUBLE.</summary>
        m4iDOUBLE, m4iSINGLE, m4iINT32, m4iINT16, m4iUINT16, m4iUINT8, m4i_Count,
    }

    /// <summary>
    /// M4Machine
    /// </summary>
    public enum M4Machine
    {
        /// <summary>m4mLittleEnd.</summary>
        m4mLittleEnd, m4mBigEnd, m4mVaxD, m4mVaxG, m4mCray, m4m_Count,
    }

    /// <summary>
    /// M4MatType
    /// </summary>
    public enum M4MatType
    {
        /// <summary>m4tNumeric.</summary>
        m4tNumeric, m4tText, m4tSparse, m4t_Count,
    }

}

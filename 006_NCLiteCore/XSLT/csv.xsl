<?xml version="1.0" encoding="utf-8"?>
<!--
  Turns the results file written by XmlOutputData.ExportToXML into CSV (XmlOutputData.XmlToCSV).
  Input: ExecutionTransaction (DateTime) with the Machine block, PartData (PartName) and one
  FeatureCmd per reported value; a reported value holds Property ID / Axis / Reference and a
  Dimension element with Nominal, Actual, Deviation, PlusTol and MinusTol.
  Output: two heading lines (part, time) and one line per reported value.
-->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" encoding="utf-8" />

  <xsl:template match="/">
    <xsl:apply-templates select="ExecutionTransaction" />
  </xsl:template>

  <xsl:template match="ExecutionTransaction">
    <xsl:text>Part,</xsl:text>
    <xsl:call-template name="field">
      <xsl:with-param name="value" select="PartData/@PartName" />
    </xsl:call-template>
    <xsl:text>&#13;&#10;Date Time,</xsl:text>
    <xsl:call-template name="field">
      <xsl:with-param name="value" select="@DateTime" />
    </xsl:call-template>
    <xsl:text>&#13;&#10;Machine,</xsl:text>
    <xsl:call-template name="field">
      <xsl:with-param name="value" select="Machine/Name/@Value" />
    </xsl:call-template>
    <xsl:text>&#13;&#10;Feature,Axis,Type,Nominal,Actual,Deviation,Plus Tol,Minus Tol,Out Of Tol,Reference&#13;&#10;</xsl:text>
    <xsl:apply-templates select="FeatureCmd[Dimension]" />
  </xsl:template>

  <xsl:template match="FeatureCmd">
    <xsl:variable name="dev" select="number(Dimension/@Deviation)" />
    <xsl:variable name="plus" select="number(Dimension/@PlusTol)" />
    <xsl:variable name="minus" select="number(Dimension/@MinusTol)" />
    <xsl:call-template name="field">
      <xsl:with-param name="value" select="Property[@Name='ID']/@Value" />
    </xsl:call-template>
    <xsl:text>,</xsl:text>
    <xsl:call-template name="field">
      <xsl:with-param name="value" select="Property[@Name='Axis']/@Value" />
    </xsl:call-template>
    <xsl:text>,</xsl:text>
    <xsl:value-of select="@Type" />
    <xsl:text>,</xsl:text>
    <xsl:value-of select="Dimension/@Nominal" />
    <xsl:text>,</xsl:text>
    <xsl:value-of select="Dimension/@Actual" />
    <xsl:text>,</xsl:text>
    <xsl:value-of select="Dimension/@Deviation" />
    <xsl:text>,</xsl:text>
    <xsl:value-of select="Dimension/@PlusTol" />
    <xsl:text>,</xsl:text>
    <xsl:value-of select="Dimension/@MinusTol" />
    <xsl:text>,</xsl:text>
    <!-- Out of tolerance: the amount by which the deviation lies above the plus or below the
         (signed) minus tolerance, else 0. As in Command.EvaluateParameter, a band whose minus
         tolerance is not below its plus tolerance is not checked. -->
    <xsl:choose>
      <xsl:when test="not($minus &lt; $plus)">0</xsl:when>
      <xsl:when test="$dev &gt; $plus"><xsl:value-of select="$dev - $plus" /></xsl:when>
      <xsl:when test="$dev &lt; $minus"><xsl:value-of select="$dev - $minus" /></xsl:when>
      <xsl:otherwise>0</xsl:otherwise>
    </xsl:choose>
    <xsl:text>,</xsl:text>
    <xsl:call-template name="field">
      <xsl:with-param name="value" select="Property[@Name='Reference']/@Value" />
    </xsl:call-template>
    <xsl:text>&#13;&#10;</xsl:text>
  </xsl:template>

  <!-- Writes one text field, quoted (with doubled quotes) when it holds a comma or a quote. -->
  <xsl:template name="field">
    <xsl:param name="value" />
    <xsl:choose>
      <xsl:when test="contains($value, ',') or contains($value, '&quot;')">
        <xsl:text>"</xsl:text>
        <xsl:call-template name="double-quotes">
          <xsl:with-param name="text" select="$value" />
        </xsl:call-template>
        <xsl:text>"</xsl:text>
      </xsl:when>
      <xsl:otherwise>
        <xsl:value-of select="$value" />
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <xsl:template name="double-quotes">
    <xsl:param name="text" />
    <xsl:choose>
      <xsl:when test="contains($text, '&quot;')">
        <xsl:value-of select="substring-before($text, '&quot;')" />
        <xsl:text>""</xsl:text>
        <xsl:call-template name="double-quotes">
          <xsl:with-param name="text" select="substring-after($text, '&quot;')" />
        </xsl:call-template>
      </xsl:when>
      <xsl:otherwise>
        <xsl:value-of select="$text" />
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
